/*
 * Turns each grammar reduction chosen by the LR parser into a value. For a given action number it
 * reads the right-hand-side symbols from the parse stack, builds either a FilterNode tagged with a
 * CupSymbol operator or a Cup literal wrapper, and returns a new Symbol carrying that value under
 * the production's nonterminal id. The parser calls CUP_parser_do_action once per reduction, so
 * values built by earlier reductions arrive as stack symbol values in later ones, and the filter
 * tree grows from the leaves up. Action 0 returns the final value and tells the parser that
 * parsing is finished.
 */
using System;
using SyviNia.Common;
using TUVienna.CS_CUP.Runtime;

/// <summary>
/// Holds the semantic actions for one parser; the constructor binds an instance to the parser it
/// serves.
/// </summary>
public class CUP_parser_actions {
  parser my_parser;
  public CUP_parser_actions(parser t_parser) {
	 my_parser = t_parser;
  }
  /// <summary>
  /// Runs the action for a single reduction and returns its result symbol. CUP_parser_top addresses
  /// the rightmost symbol of the production, so a rule of n symbols occupies CUP_parser_top-(n-1)
  /// through CUP_parser_top. Every case spans its returned Symbol from the left position of the
  /// first right-hand symbol to the right position of the last. For a three-symbol rule such as a +
  /// b, left comes from top-2 and right from top. The first Symbol argument is the nonterminal id
  /// the parse tables use to choose the next state.
  /// </summary>
  public Symbol CUP_parser_do_action(int CUP_parser_act_num,
                                     lr_parser CUP_parser_parser,
                                     System.Collections.Stack xstack1, int CUP_parser_top) {
            // Wraps the stack passed in by the parser so that symbols can be read by position;
            // this method only reads from it.
            mStack mStack = new mStack(xstack1);
    // Each block ends in a return, so no case falls into the next one, and their order does not
    // matter.
    switch(CUP_parser_act_num) {
      // Literal false: a one-symbol rule whose token value is ignored, giving a CupBool under
      // literal id 12.
      case 54: {
 Object RESULT = null;
	RESULT = new CupBool(false);
  return new Symbol(12, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Literal true: the same shape as action 54, with the CupBool built from true.
      case 53: {
 Object RESULT = null;
	RESULT = new CupBool(true);
  return new Symbol(12, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // IPv6 subnet literal. The token value must be a string: a value of another type makes the
      // cast throw InvalidCastException, while a null value passes through the cast as null.
      case 52: {
 Object RESULT = null;
int astleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int astright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object s = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new CupSubnetv6((string)s);
  return new Symbol(12, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // IPv4 subnet literal: the same one-symbol shape as action 52, with the text wrapped in
      // CupSubnet.
      case 51: {
 Object RESULT = null;
int astleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int astright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object s = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new CupSubnet((string)s);
  return new Symbol(12, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // IPv6 address literal: the token text becomes a CupIPv6 under id 12.
      case 50: {
 Object RESULT = null;
int ip6left = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int ip6right = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object ip = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new CupIPv6((string)ip);
  return new Symbol(12, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // IPv4 address literal: the token text becomes a CupIP under id 12.
      case 49: {
 Object RESULT = null;
int ipleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int ipright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object ip = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new CupIP((string)ip);
  return new Symbol(12, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // String literal: the token text becomes a CupString under id 12.
      case 48: {
 Object RESULT = null;
int sleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int sright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object s = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new CupString((string)s);
  return new Symbol(12, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Date-time literal: the token text is handed to CupDateTime as a string, not as a parsed
      // date.
      case 47: {
 Object RESULT = null;
int dtleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int dtright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object dt = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new CupDateTime((string)dt);
  return new Symbol(12, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Four-symbol field rule. The name sits at top-1, and the span starts at top-3.
      case 46: {
 Object RESULT = null;
int fleft = ((Symbol)mStack.elementAt(CUP_parser_top-1)).left;
int fright = ((Symbol)mStack.elementAt(CUP_parser_top-1)).right;
Object f = (Object)((Symbol)mStack.elementAt(CUP_parser_top-1)).value;
	// The name is prefixed with a colon, so the name x gives CupField(":x"), whereas action 45
	// would give CupField("x").
	RESULT = new CupField(":" + (string)f);
  return new Symbol(12, ((Symbol)mStack.elementAt(CUP_parser_top-3)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Three-symbol field rule with the name in the middle (top-1). The outer two symbols
      // contribute only their positions to the span.
      case 45: {
 Object RESULT = null;
int fleft = ((Symbol)mStack.elementAt(CUP_parser_top-1)).left;
int fright = ((Symbol)mStack.elementAt(CUP_parser_top-1)).right;
Object f = (Object)((Symbol)mStack.elementAt(CUP_parser_top-1)).value;
	RESULT = new CupField((string)f);
  return new Symbol(12, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Number literal: the value is passed on as its token text, not as a numeric value.
      case 44: {
 Object RESULT = null;
int nleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int nright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object n = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new CupNumber((string)n);
  return new Symbol(12, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Passes a single value through unchanged under id 11, so a lone item and the DotDot and
      // Comma forms below share one symbol id.
      case 43: {
 Object RESULT = null;
int fleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int fright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object f = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = f;
  return new Symbol(11, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Three-symbol rule whose middle symbol only separates the two operands. Operands 1 and 5
      // give FilterNode(1, DotDot, 5), with each operand being whatever value an earlier reduction
      // produced.
      case 42: {
 Object RESULT = null;
int p1left = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int p1right = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object p1 = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int p2left = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int p2right = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object p2 = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(p1, CupSymbol.DotDot, p2);
  return new Symbol(11, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // The same shape as action 42, joined with Comma instead of DotDot, still under id 11.
      case 41: {
 Object RESULT = null;
int p1left = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int p1right = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object p1 = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int p2left = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int p2right = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object p2 = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(p1, CupSymbol.Comma, p2);
  return new Symbol(11, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Wraps the middle value of a three-symbol rule in a one-operand Range node under id 10. The
      // span covers all three symbols.
      case 40: {
 Object RESULT = null;
int pleft = ((Symbol)mStack.elementAt(CUP_parser_top-1)).left;
int pright = ((Symbol)mStack.elementAt(CUP_parser_top-1)).right;
Object p = (Object)((Symbol)mStack.elementAt(CUP_parser_top-1)).value;
	RESULT = new FilterNode(CupSymbol.Range, p);
  return new Symbol(10, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Joins the value on the left (top-2) and the value on the right (top) with Comma under id
      // 13. This is a different id from the Comma node of action 41.
      case 39: {
 Object RESULT = null;
int rleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int rright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object r = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int pleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int pright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object p = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(r, CupSymbol.Comma, p);
  return new Symbol(13, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Passes a single value through under id 13.
      case 38: {
 Object RESULT = null;
int pleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int pright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object p = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = p;
  return new Symbol(13, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Passes a single value through under id 9, like action 35.
      case 37: {
 Object RESULT = null;
int eleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int eright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object e = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = e;
  return new Symbol(9, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Null literal: a one-symbol rule whose token value is ignored. It yields a CupNull object
      // rather than a C# null result.
      case 36: {
 Object RESULT = null;
	RESULT = new CupNull();
  return new Symbol(9, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Passes a single value through under id 9.
      case 35: {
 Object RESULT = null;
int eleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int eright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object e = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = e;
  return new Symbol(9, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Three-symbol function rule: the name is the first symbol (top-2), and the other two add
      // only positions. The argument slot is null, which is how this node differs from the one
      // action 33 builds.
      case 34: {
 Object RESULT = null;
int n1left = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int n1right = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object n1 = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
	RESULT = new FilterNode((string)n1, CupSymbol.Function, null);
  return new Symbol(9, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Four-symbol function rule: the name at top-3 must be a string, and the argument value at
      // top-1 is stored as the third operand. The symbols at top-2 and top give only the span.
      case 33: {
 Object RESULT = null;
int n1left = ((Symbol)mStack.elementAt(CUP_parser_top-3)).left;
int n1right = ((Symbol)mStack.elementAt(CUP_parser_top-3)).right;
Object n1 = (Object)((Symbol)mStack.elementAt(CUP_parser_top-3)).value;
int el1left = ((Symbol)mStack.elementAt(CUP_parser_top-1)).left;
int el1right = ((Symbol)mStack.elementAt(CUP_parser_top-1)).right;
Object el1 = (Object)((Symbol)mStack.elementAt(CUP_parser_top-1)).value;
	RESULT = new FilterNode((string)n1, CupSymbol.Function, el1);
  return new Symbol(9, ((Symbol)mStack.elementAt(CUP_parser_top-3)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Parenthesised form: the middle value (top-1) is returned as is, so grouping adds no node
      // of its own. The span still covers the outer symbols.
      case 32: {
 Object RESULT = null;
int epleft = ((Symbol)mStack.elementAt(CUP_parser_top-1)).left;
int epright = ((Symbol)mStack.elementAt(CUP_parser_top-1)).right;
Object ep = (Object)((Symbol)mStack.elementAt(CUP_parser_top-1)).value;
	RESULT = ep;
  return new Symbol(9, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Unary minus is represented as a subtraction from zero. For the operand 5 the node is
      // FilterNode(0L, Minus, 5), the same shape action 26 builds for a binary minus, with 0L on
      // the left. The two-symbol span starts at top-1.
      case 31: {
 Object RESULT = null;
int pleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int pright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object p = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(0L, CupSymbol.Minus, p);
  return new Symbol(9, ((Symbol)mStack.elementAt(CUP_parser_top-1)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Binary Mod under id 8: the left operand is at top-2 and the right at top. The middle
      // symbol is encoded only by the CupSymbol chosen here.
      case 30: {
 Object RESULT = null;
int mleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int mright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object m = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int pleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int pright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object p = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(m, CupSymbol.Mod, p);
  return new Symbol(8, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Binary Divide under id 8, with the same operand positions as action 30.
      case 29: {
 Object RESULT = null;
int mleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int mright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object m = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int pleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int pright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object p = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(m, CupSymbol.Divide, p);
  return new Symbol(8, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Binary Mult under id 8, with the same operand positions as action 30.
      case 28: {
 Object RESULT = null;
int mleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int mright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object m = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int pleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int pright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object p = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(m, CupSymbol.Mult, p);
  return new Symbol(8, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Passes a single value through under id 8, so a value with no Mult, Divide or Mod carries
      // that id unchanged.
      case 27: {
 Object RESULT = null;
int pleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int pright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object p = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = p;
  return new Symbol(8, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Binary Minus under id 7: a at top-2, m at top. The values 7 and 2 give FilterNode(7,
      // Minus, 2).
      case 26: {
 Object RESULT = null;
int aleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int aright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object a = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int mleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int mright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object m = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(a, CupSymbol.Minus, m);
  return new Symbol(7, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Binary Plus under id 7, with the same operand positions as action 26.
      case 25: {
 Object RESULT = null;
int aleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int aright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object a = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int mleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int mright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object m = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(a, CupSymbol.Plus, m);
  return new Symbol(7, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Passes a single value through under id 7.
      case 24: {
 Object RESULT = null;
int mleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int mright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object m = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = m;
  return new Symbol(7, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Parenthesised form under id 6: the middle value is returned unchanged, and the span covers
      // all three symbols.
      case 23: {
 Object RESULT = null;
int rleft = ((Symbol)mStack.elementAt(CUP_parser_top-1)).left;
int rright = ((Symbol)mStack.elementAt(CUP_parser_top-1)).right;
Object r = (Object)((Symbol)mStack.elementAt(CUP_parser_top-1)).value;
	RESULT = r;
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Like match against a regular expression: the right token text is wrapped in CupRegExp.
      // Action 21 wraps text in CupString instead, so the type of the right operand records which
      // form was matched.
      case 22: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int rleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int rright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object r = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(c, CupSymbol.Like, new CupRegExp((string)r));
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Like match with a plain string operand. The right token value must be a string for the
      // cast to succeed.
      case 21: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int rleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int rright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object r = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(c, CupSymbol.Like, new CupString((string)r));
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // In test whose right operand is used as produced by an earlier reduction, with no wrapping.
      // Actions 17 to 19 wrap raw token text instead.
      case 20: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int rleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int rright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object r = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(c, CupSymbol.In, r);
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // In test against an IPv4 subnet written directly in the rule; the token text is wrapped in
      // CupSubnet.
      case 19: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int snleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int snright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object sn = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(c, CupSymbol.In, new CupSubnet((string)sn));
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // In test against an IPv6 subnet; the token text is wrapped in CupSubnetv6.
      case 18: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int sn6left = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int sn6right = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object sn6 = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(c, CupSymbol.In, new CupSubnetv6((string)sn6));
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // In test against a string token; the text is wrapped in CupString.
      case 17: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int rsleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int rsright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object rs = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(c, CupSymbol.In, new CupString((string)rs));
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Comparison with GE. Actions 11 to 16 all share this shape: left value at top-2, right
      // value at top, result id 6. The operator symbol at top-1 appears only through the CupSymbol
      // each case picks.
      case 16: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int aleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int aright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object a = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(c, CupSymbol.GE, a);
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Comparison with GT, with the same shape as action 16.
      case 15: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int aleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int aright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object a = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
			RESULT = new FilterNode(c, CupSymbol.GT, a);
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Comparison with LE, with the same shape as action 16.
      case 14: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int aleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int aright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object a = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(c, CupSymbol.LE, a);
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Comparison with LT, with the same shape as action 16.
      case 13: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int aleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int aright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object a = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(c, CupSymbol.LT, a);
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Comparison with NE, with the same shape as action 16.
      case 12: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int aleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int aright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object a = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(c, CupSymbol.NE, a);
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Comparison with Eq. For instance, x = 3 gives FilterNode(x, Eq, 3), where each side is the
      // value an earlier reduction built.
      case 11: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int aleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int aright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object a = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(c, CupSymbol.Eq, a);
  return new Symbol(6, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Negation: the operand at top is wrapped in a one-operand Not node under id 5. The span
      // starts at the preceding symbol (top-1).
      case 10: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(CupSymbol.Not, c);
  return new Symbol(5, ((Symbol)mStack.elementAt(CUP_parser_top-1)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Passes a single value through under id 5 when there is no negation.
      case 9: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = c;
  return new Symbol(5, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Binary And under id 4: the left value is at top-2 and the right value at top.
      case 8: {
 Object RESULT = null;
int dleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int dright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object d = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(d, CupSymbol.And, c);
  return new Symbol(4, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Passes a single value through under id 4.
      case 7: {
 Object RESULT = null;
int cleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int cright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object c = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = c;
  return new Symbol(4, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Binary Xor under id 3, with the same operand positions as the And rule.
      case 6: {
 Object RESULT = null;
int eleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int eright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object e = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int dleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int dright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object d = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(e, CupSymbol.Xor, d);
  return new Symbol(3, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Passes a single value through under id 3.
      case 5: {
 Object RESULT = null;
int dleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int dright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object d = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = d;
  return new Symbol(3, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Binary Or under id 2, with the same operand positions as the And rule.
      case 4: {
 Object RESULT = null;
int lleft = ((Symbol)mStack.elementAt(CUP_parser_top-2)).left;
int lright = ((Symbol)mStack.elementAt(CUP_parser_top-2)).right;
Object l = (Object)((Symbol)mStack.elementAt(CUP_parser_top-2)).value;
int eleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int eright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object e = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = new FilterNode(l, CupSymbol.Or, e);
  return new Symbol(2, ((Symbol)mStack.elementAt(CUP_parser_top-2)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Passes a single value through under id 2.
      case 3: {
 Object RESULT = null;
int eleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int eright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object e = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = e;
  return new Symbol(2, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // One of two single-symbol rules that both yield id 1 with the child value unchanged.
      case 2: {
 Object RESULT = null;
int lleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int lright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object l = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = l;
  return new Symbol(1, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // The second single-symbol rule for id 1; it yields the same result shape as action 2.
      case 1: {
 Object RESULT = null;
int eleft = ((Symbol)mStack.elementAt(CUP_parser_top)).left;
int eright = ((Symbol)mStack.elementAt(CUP_parser_top)).right;
Object e = (Object)((Symbol)mStack.elementAt(CUP_parser_top)).value;
	RESULT = e;
  return new Symbol(1, ((Symbol)mStack.elementAt(CUP_parser_top)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, RESULT);
  
        
      }
      // Start rule: the value at top-1 becomes the final result under id 0. The span reaches
      // through the top symbol, but that symbol's value is not kept.
      case 0: {
 Object RESULT = null;
int eleft = ((Symbol)mStack.elementAt(CUP_parser_top-1)).left;
int eright = ((Symbol)mStack.elementAt(CUP_parser_top-1)).right;
Object e = (Object)((Symbol)mStack.elementAt(CUP_parser_top-1)).value;
           Symbol expression__pattern = new Symbol(0, ((Symbol)mStack.elementAt(CUP_parser_top-1)).left, ((Symbol)mStack.elementAt(CUP_parser_top)).right, e);
           // Called before returning, so the parser stops after taking this symbol as the result
           // of the whole parse.
           CUP_parser_parser.done_parsing();
           return expression__pattern;
      }
      // Any action number outside 0 to 54 means the tables and these actions disagree, and the
      // parse is aborted with an exception.
      default:
        throw new Exception(
          "Invalid action number found in internal parse table");
 
    }
  }
}
