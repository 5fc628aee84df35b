using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;

using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	///  This is the base class for getting content from both a servgate log file or a servgate webservices log file.
	/// </summary>
	public abstract class ServgateBase : TextFormat
	{
		protected ServgateBase()
		{
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		protected bool ParseSource(string value, out string source, out IPAddress sourceAddress)
		{
			source = value;
			// IPAddress.Any marks a source that had no "(address)" suffix.
			sourceAddress = IPAddress.Any;
			// Appended (address)
			if (source.EndsWith(")", StringComparison.Ordinal))
			{
				int start = value.LastIndexOf('(');
				if (start != -1)
				{
					string entity = value.Substring(start);
					IPAddress address;
					if (!IPAddress.TryParse(entity.Trim(new char[] { '(', ')' }), out address))
					{
						Issues.AddIssue("Source Address", entity, line);
						return false;
					}

					source = value.Substring(0, start);
					sourceAddress = address;
				}
			}
			return true;
		}

		private string[] GetFields(string line)
		{
            var fields = new List<string>();
            var pos = 0;
            int start = 0;
            string name = null;
            string value = null;
            bool inQuotes = false;
            while (pos < line.Length)
            {
                // Checking for the name portion of a key=value pair, while also
                // accommodating for whitespace between it, and the value if present.
                
                // No key yet.
                if (name == null)
                {
                 
                    // Key was found, and it's value will follow.
                    if (line[pos] == '=')
                    {
                        // Extract the key.
                        name = line.Substring(start, pos - start);
                        pos++;
                        // A line ending in '=' gives the last key an empty value.
                        if (pos >= line.Length)
                        {
                            start = pos;
                            break;
                        }
                        // A quote is starting, so the value is in quotations.
                        if (line[pos] == '"')
                        {
                            inQuotes = true;
                            pos++;
                            // The value starts after the opening quote and may close at the very next character.
                            start = pos;
                            continue;
                        }
                        // A space means no value was given to a key, so the key now has an empty value.
                        else if (line[pos] == ' ')
                        {
                            value = "";
                        }
                        // Value start
                        start = pos;
                    }
                }
                // In a quoted value, checking for the closing quote of the value.
                else if (inQuotes)
                {
                    // The string supports embedded double quotes, so when this character is encountered,
                    // it needs to be checked if it's an embedded quote, or the ending quote of the value.
                    if (line[pos] == '"')
                    {
                        // A quote followed by a space or the end of the line closes the value.
                        if (pos + 1 >= line.Length || line[pos + 1] == ' ')
                        {
                            value = line.Substring(start, pos - start);
                            pos++;
                        }
                        // Otherwise the quote is embedded, so the value is read unquoted, including its opening quote.
                        else
                        {
                            inQuotes = false;
                            // Stepping back one character puts the opening quote back into the
                            // value, which then ends at the next space.
                            start--;
                        }
                    }
                }
                // We know, if we've gotten this far, that it's not the part of a key, that it is following one,
                // and this isn't in a value with quotes. Meaning, it's simply a space character to act as a delimiter.
                else if (line[pos] == ' ')
                {
                    value = line.Substring(start, pos - start);
                    pos++;
                }
        
                // A key was found, and it's value as well. So progress forward in the string, past the whitespace.
                // Reset things to find the next key and value, and stop as soon as text is found again.
                if (name != null && value != null)
                {
                    fields.Add(value);
                    name = null;
                    value = null;

                    // Possible whitespace
                    // Check if whitespace exists and we aren't past the string
                    for (; pos < line.Length && Char.IsWhiteSpace(line[pos]); ++pos)
                    {
                    }

                    start = pos;
                    inQuotes = false;
                }
                else
                {
                    // We don't have a key yet or we don't have a value. 
                    pos++;
                }
            }
            
            // Last field... special!
            // If we reach the last field - and we found something, add it.
		    if (name != null)
		    {
                value = line.Substring(start, pos - start);
		        fields.Add(value);
		    }

		    // Only values are returned, in line order, so subclasses depend on field position
		    // rather than key names.
		    return fields.ToArray();
		}

		public sealed override bool Detect()
		{
			try
			{
				using (StreamReader sr = new StreamReader(GetStream()))
				{
					string line = sr.ReadLine();
					if (line != null)
					{
						// The first five characters are skipped before splitting; this assumes the
						// prefix is five characters long.
						string[] fields = GetFields(line.Substring(5));

                        // Detection needs the prefix, enough fields and a line that parses
                        // completely.
                        return line.StartsWith(Prefix, StringComparison.Ordinal) && fields.Length >= ExpectedFields &&
							Parse(line);
					}
				}
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}

			// null line
			return false;
		}

		protected sealed override bool Parse(string line)
		{
			// The line is stored so that ParseSource can attach it to any issue it reports.
			this.line = line;
            if (line.StartsWith(Prefix, StringComparison.Ordinal))
            {
                string[] fields = GetFields(line.Substring(5));

                if (fields.Length >= ExpectedFields)
                {
                    try
                    {
                        object result = Process(fields);
                        current = result;
                        // Process returns null to skip a line without treating it as an error.
                        return (result != null);
                    }
                    catch (Exception ex)
                    {
                        Issues.Add(new Issue(ex));
                        return false;
                    }
                }
                else
                    return Issues.AddFieldCountIssue(ExpectedFields, fields.Length, line);
            }

            // Lines without the prefix (such as headers and footers) are skipped
		    return false;
		}

		protected DateTime ConvertDate(string field)
		{
			DateTime result;
			if (!TryDateTime(field, "yyyy-MM-dd HH:mm:ss", out result))
			{
				// A bad date does not reject the line; the record gets DateTime.MinValue.
				Issues.AddInfo("DateTime <" + field + "> was not in a valid format, defaulting to min value.");
				result = DateTime.MinValue;
			}

			return result;
		}

		public sealed override object Current
		{
			get { return current; }
		}

        protected abstract object Process(string[] fields);

        protected abstract string Prefix
        {
            get;
        }

        protected abstract int ExpectedFields
        {
            get;
        }

        private object current;
        protected string line;
	}
}
