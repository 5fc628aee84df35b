/*
 * Gives one interface over public fields and properties found by reflection: name and type,
 * attribute-driven flags, reflective get and set, IL for direct access, and an XML identity.
 * GetMembers and GetMember create the private Field and Property wrappers. Write stores the member
 * name plus its declaring type, and GetMember(XmlReader) rebuilds the wrapper from those, which is
 * why Read refuses to run. The attribute getters all go through HasAttribute and GetAttribute.
 */
using System.Reflection;
using System.Reflection.Emit;
using System;
using System.Collections;
using System.Xml;
using System.Diagnostics;
using SyviNia.Library;

namespace SyviNia.Common {
	[Serializable]
	public abstract class Member : ISyviNiaXml {
		public static Member[] GetMembers(Type type) {
			return GetMembers(type, null);
		}

		/// <summary>
		/// Fields qualify when they are neither readonly, const nor [NonSerialized], and their name
		/// is in allowedMembers or the list is null.
		/// </summary>
		public static Member[] GetMembers(Type type, string[] allowedMembers) {
			ArrayList members = new ArrayList();

			foreach (FieldInfo field in type.GetFields()) {
				if (!field.IsInitOnly && !field.IsLiteral && !field.IsNotSerialized) {
					if ((allowedMembers == null) || (Array.IndexOf(allowedMembers, field.Name) != -1)) {
						members.Add(new Field(field));
					}
				}
			}

			foreach (PropertyInfo property in type.GetProperties()) {
				// The property test is an OR: a property is added if it carries NonStored,
				// CanWrite is false, the list is null or its name is listed. So with
				// allowedMembers {"A"}, a read-only property B is still returned.
				if ((System.Attribute.GetCustomAttribute(property, typeof(NonStoredAttribute)) != null) || (!property.CanWrite) || (allowedMembers == null) || (Array.IndexOf(allowedMembers, property.Name) != -1)) {
					members.Add(new Property(property));
				}
			}

			return (Member[]) members.ToArray(typeof(Member));
		}

		/// <summary>
		/// Sorted by DisplayName, which falls back to Name, using culture-sensitive string
		/// comparison.
		/// </summary>
		public static Member[] GetSortedMembers(Type type, string[] allowedMembers) {
			Member[] members = GetMembers(type, allowedMembers);
			Array.Sort(members, delegate(Member a, Member b) {
				return a.DisplayName.CompareTo(b.DisplayName);
			});
			return members;
		}

		/// <summary>
		/// A public field wins over a property with the same name; the result is null when neither
		/// exists.
		/// </summary>
		public static Member GetMember(Type type, string name) {
			FieldInfo field = type.GetField(name);

			if (field == null) {
				PropertyInfo prop = type.GetProperty(name);

				if (prop == null) {
					return null;
				}
				return new Property(prop);
			}
			return new Field(field);
		}

		public static Member GetMember(XmlReader reader) {
			string name = "";
			Type type = null;

			// An empty member element is consumed and yields null.
			if (reader.IsEmptyElement) {
				reader.ReadStartElement("member");
				return null;
			} else {
				reader.ReadStartElement("member");

				// Children may come in any order and unknown ones are skipped; type holds the
				// declaring type that Write stored, not the member's own type.
				while (reader.NodeType != XmlNodeType.EndElement) {
					switch (reader.Name) {
						case "name":
							name = reader.ReadElementString();
							break;
						case "type":
							type = XmlSupport.GetType(reader.ReadElementString());
							break;
						default:
							reader.Skip();
							break;
					}
				}
				reader.ReadEndElement();

				return GetMember(type, name);
			}
		}

		private string name;
		private Type type;

		protected Member(string name, Type type) {
			this.name = name;
			this.type = type;
		}

		/// <summary>
		/// Fields report false; properties report true when they have no public setter.
		/// </summary>
		public abstract bool IsReadOnly {
			get;
		}

		public string Name {
			get {
				return name;
			}
		}

		public Type Type {
			get {
				return type;
			}
		}

		// Attribute Getters

		public bool IsNormalised {
			get {
				return HasAttribute(typeof(NormalisedAttribute));
			}
		}

		/// <summary>
		/// Returns null without NormalisedAttribute, its Domain when that is non-empty, and
		/// otherwise the member name, so a plain attribute on member Country gives "Country".
		/// </summary>
		public string NormalisationDomain {
			get {
				NormalisedAttribute normAttr = (NormalisedAttribute) GetAttribute(typeof(NormalisedAttribute));

				if (normAttr == null) {
					return null;
				}

				if ((normAttr.Domain != null) && (!normAttr.Domain.Equals(""))) {
					return normAttr.Domain;
				} else {
					return Name;
				}
			}
		}

		/// <summary>
		/// Stored only when writable and not marked NonStored.
		/// </summary>
		public bool IsStored {
			get {
				return !IsReadOnly && !HasAttribute(typeof(NonStoredAttribute));
			}
		}

		public bool IsSummable {
			get {
				return HasAttribute(typeof(SummableAttribute));
			}
		}

		public bool IsCurrency {
			get {
				return HasAttribute(typeof(CurrencyAttribute));
			}
		}

		public bool IsHidden {
			get {
				return HasAttribute(typeof(HiddenAttribute));
			}
		}

		public bool IsMessage {
			get {
				return this.HasAttribute(typeof(MessageAttribute));
			}
		}

		public bool IsIgnore {
			get {
				return this.HasAttribute(typeof(IgnoreAttribute));
			}
		}

		public bool IsByteSize {
			get {
				return this.HasAttribute(typeof(ByteSizeAttribute));
			}
		}

		/// <summary>
		/// Inverted flag: every member without BasicAttribute counts as advanced.
		/// </summary>
		public bool IsAdvanced {
			get {
				return !this.HasAttribute(typeof(BasicAttribute));
			}
		}

		public bool IsExcludeAutoAnalysis {
			get {
				return HasAttribute(typeof(ExcludeAutoAnalysisAttribute));
			}
		}

		/// <summary>
		/// 0 when the attribute is absent.
		/// </summary>
		public int MinLevel {
			get {
				if (!HasAttribute(typeof(MinLevelAttribute))) {
					return 0;
				}
				return ((MinLevelAttribute) GetAttribute(typeof(MinLevelAttribute))).Level;
			}
		}

		public string DisplayName {
			get {
				if (!this.HasAttribute(typeof(DisplayNameAttribute))) {
					return this.Name;
				}
				return ((DisplayNameAttribute) this.GetAttribute(typeof(DisplayNameAttribute))).DisplayName;
			}
		}

		public string Description {
			get {
				if (!HasAttribute(typeof(DescriptionAttribute))) {
					return "";
				}
				return ((DescriptionAttribute) GetAttribute(typeof(DescriptionAttribute))).Description;
			}
		}

		public string ImageName {
			get {
				if (!HasAttribute(typeof(ImageNameAttribute))) {
					return null;
				}
				return ((ImageNameAttribute) GetAttribute(typeof(ImageNameAttribute))).ImageName;
			}
		}

		// Abstract Methods

		public abstract object GetAttribute(Type attributeType);
		/// <summary>
		/// Both implementations treat an attribute as present only when exactly one matching
		/// instance is found, so a member with several instances of a multi-use attribute reads as
		/// lacking it.
		/// </summary>
		public abstract bool HasAttribute(Type attributeType);

		/// <summary>
		/// The emitted code expects the target instance on the evaluation stack, and the set form
		/// also expects the value above it. Fields use ldfld and stfld; properties callvirt their
		/// public accessors.
		/// </summary>
		public abstract void EmitGetIL(ILGenerator il);
		public abstract void EmitSetIL(ILGenerator il);

		public abstract object GetValue(object instance);
		public abstract void SetValue(object instance, object value);

		/// <summary>
		/// Members are rebuilt with GetMember(XmlReader), because Write records only the name and
		/// declaring type.
		/// </summary>
		public void Read(XmlReader reader) {
			throw new NotSupportedException("Do not Read() a Member off a stream; GetMember() it off instead.");
		}

		public abstract void Write(XmlWriter writer);

		// Private Classes
		[Serializable]
		private sealed class Field : Member {
			private FieldInfo memberInfo;

			public Field(FieldInfo memberInfo) : base(memberInfo.Name, memberInfo.FieldType) {
				this.memberInfo = memberInfo;
			}

			public FieldInfo MemberInfo {
				get {
					return memberInfo;
				}
				set {
					memberInfo = value;
				}
			}

			/// <summary>
			/// Always false, whatever the field's modifiers.
			/// </summary>
			public override bool IsReadOnly {
				get {
					return false;
				}
			}

			public override bool HasAttribute(Type attributeType) {
				return memberInfo.GetCustomAttributes(attributeType, true).Length == 1;
			}

			public override object GetAttribute(Type attributeType) {
				object[] attrs = memberInfo.GetCustomAttributes(attributeType, true);
				if (attrs.Length != 1) {
					return null;
				}
				return attrs[0];
			}

			public override void EmitGetIL(ILGenerator il) {
				il.Emit(OpCodes.Ldfld, memberInfo);
			}

			public override void EmitSetIL(ILGenerator il) {
				il.Emit(OpCodes.Stfld, memberInfo);
			}

			public override object GetValue(object instance) {
				return this.memberInfo.GetValue(instance);
			}

			public override void SetValue(object instance, object value) {
				memberInfo.SetValue(instance, value);
			}

			/// <summary>
			/// base.name is readable here because Field is nested in Member; the declaring type,
			/// not the field type, is stored so GetMember can find the field again.
			/// </summary>
			public override void Write(XmlWriter writer) {
				writer.WriteStartElement("member");
				writer.WriteElementString("name", base.name);
				writer.WriteElementString("type", XmlSupport.GetTypeString(this.memberInfo.DeclaringType));
				writer.WriteEndElement();
			}
		}

		[Serializable]
		private sealed class Property : Member {
			private PropertyInfo memberInfo;

			public Property(PropertyInfo memberInfo) : base(memberInfo.Name, memberInfo.PropertyType) {
				this.memberInfo = memberInfo;
			}

			public PropertyInfo MemberInfo {
				get {
					return memberInfo;
				}
				set {
					memberInfo = value;
				}
			}

			public override bool IsReadOnly {
				get {
					return memberInfo.GetSetMethod() == null;
				}
			}

			/// <summary>
			/// Reflection errors while reading attributes are traced with the member and attribute
			/// names and reported as absent; GetAttribute has no such guard and lets them
			/// propagate.
			/// </summary>
			public override bool HasAttribute(Type attributeType) {
				try {
					return memberInfo.GetCustomAttributes(attributeType, true).Length == 1;
				} catch (Exception ex) {
					Trace.WriteLine(this.memberInfo.DeclaringType.Name + "." + this.memberInfo.Name + " - " + attributeType.Name + " - " + ex.ToString());
				}

				return false;
			}

			public override object GetAttribute(Type attributeType) {
				object[] attrs = memberInfo.GetCustomAttributes(attributeType, true);
				if (attrs.Length != 1) {
					return null;
				}
				return attrs[0];
			}

			public override void EmitGetIL(ILGenerator il) {
				il.Emit(OpCodes.Callvirt, memberInfo.GetGetMethod());
			}

			public override void EmitSetIL(ILGenerator il) {
				il.Emit(OpCodes.Callvirt, memberInfo.GetSetMethod());
			}

			public override object GetValue(object instance) {
				// The empty index array passes no index arguments, as a non-indexed property
				// needs.
				return memberInfo.GetValue(instance, new object[] { });
			}

			public override void SetValue(object instance, object value) {
				memberInfo.SetValue(instance, value, new object[] { });
			}

			public override void Write(XmlWriter writer) {
				writer.WriteStartElement("member");
				writer.WriteElementString("name", memberInfo.Name);
				writer.WriteElementString("type", XmlSupport.GetTypeString(this.memberInfo.DeclaringType));
				writer.WriteEndElement();
			}
		}
	}

}
