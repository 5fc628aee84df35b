using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to fields in NormalisedClass's that have already been 
	/// normalised.  If this is specified, the class should tell me what the normalised form
	/// is in the NormalisedClass property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class NormalisedAttribute : System.Attribute
	{
		/// <summary>
		/// Stays null when the parameterless constructor is used, so Domain may return null.
		/// </summary>
		private string domain;

		/// <summary>
		/// Initialises the new NormalisedAttribute class with the default constructor.
		/// </summary>
		public NormalisedAttribute()
		{
		}

		/// <summary>
		/// Initialises the NormalisedAttribute class with the specified collection domain.
		/// </summary>
		/// <param name="domain">Collection domain.</param>
		public NormalisedAttribute(string domain)
		{
			this.domain = domain;
		}

		/// <summary>
		/// Gets the collection domain.
		/// </summary>
		public string Domain
		{
			get
			{
				return domain;
			}
		}

		/// <summary>
		/// Helper function the locates a NormalisedAttribute on a member.
		/// </summary>
		/// <param name="member">MemberInfo selected via reflection.</param>
		/// <returns>NormalisedAttribute applied to the member.</returns>
		public static NormalisedAttribute Find(System.Reflection.MemberInfo member)
		{
			// Inherited attributes are included. The result is null both when none is found and
			// when more than one is found.
			object[] attributes = member.GetCustomAttributes(typeof(NormalisedAttribute), true);
			if(attributes.Length != 1)
				return null;
			return (NormalisedAttribute)attributes[0];
		}
	}

	/// <summary>
	/// Name shown in the UI for a class, property or field. GetSchemaName falls back to the type
	/// name when it is absent.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
	public class DisplayNameAttribute : Attribute
	{
		/// <summary>
		/// Initialises the new DisplayNameAttribute class with the given display name.
		/// </summary>
		/// <param name="displayName">Name to display in the UI</param>
		public DisplayNameAttribute(string displayName)
		{
			this.displayName = displayName;
		}
		string displayName;
		/// <summary>
		/// Gets the display name as a string.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return displayName;
			}
		}

		/// <summary>
		/// Looks up the schema for the display name and returns it, or the schema's name
		/// if one isn't specified or it's null.
		/// </summary>
		/// <param name="schema">Schema type.</param>
		/// <returns>Name of the schema.</returns>
		public static string GetSchemaName(System.Type schema)
		{
			// A null type gives the literal text "null" instead of throwing.
			if(schema == null)
				return "null";

			DisplayNameAttribute attribute = (DisplayNameAttribute)Attribute.GetCustomAttribute(schema, typeof(DisplayNameAttribute));
			if(attribute != null)
				return attribute.DisplayName;

			// Every case-sensitive occurrence of "Schema" is removed, not just a suffix:
			// "WebSchema" gives "Web", and "SchemaLogSchema" gives "Log".
			return schema.Name.Replace("Schema", "");
		}
	}

	/// <summary>
	/// Apply this attribute to schema's that requires reformatting of ipv6 addresses.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class IPv6FormatAttribute : Attribute
	{
		public static bool Exists(Type type)
		{
			// Base classes are searched too, so a derived schema counts when only its base carries
			// the attribute.
			return type.GetCustomAttributes(typeof(IPv6FormatAttribute), true).Length != 0;
		}
	}

	/// <summary>
	/// This attribute tells us which fields in a NormalisedClass contain information we can use to 
	/// identify a user.  This data can then be reported by the grouper class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class UserInfoAttribute : System.Attribute
	{
		/// <summary>
		/// With no constructor arguments this is an empty array, not null.
		/// </summary>
		private string[] expressions;

		/// <summary>
		/// Initialises a new UserInfoAttribute object with the specified expressions.
		/// </summary>
		/// <param name="expressions">Expressions.</param>
		public UserInfoAttribute(params string[] expressions)
		{
			this.expressions = expressions;
		}

		/// <summary>
		/// Gets the expressions that are to be used to identify the user.
		/// </summary>
		public string[] Expressions
		{
			get
			{
				return expressions;
			}
		}
	}

	/// <summary>
	/// Apply this attribute to fields in NormalisedClass's that are email addresses.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class EmailAddressAttribute : System.Attribute
	{
		/// <summary>
		/// Initialises the new EmailAddressAttribute class with the default constructor.
		/// </summary>
		public EmailAddressAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
	public class ImageNameAttribute : Attribute
	{
		/// <summary>
		/// Initialises the new ImageNameAttribute class with the name of an image.
		/// </summary>
		/// <param name="imageName">Image Name.</param>
		public ImageNameAttribute(string imageName)
		{
			this.imageName = imageName;
		}
		string imageName;
		/// <summary>
		/// Gets the image name as a string.
		/// </summary>
		public string ImageName
		{
			get
			{
				return imageName;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
	public class DescriptionAttribute : Attribute
	{
		/// <summary>
		/// Initialises the new DescriptionAttribute class with the given description.
		/// </summary>
		/// <param name="description">Description of the item.</param>
		public DescriptionAttribute(string description)
		{
			this.description = description;
		}

		string description;
		/// <summary>
		/// Gets the description as a string.
		/// </summary>
		public string Description
		{
			get
			{
				return description;
			}
		}
	}
}
