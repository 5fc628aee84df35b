/*
 * Holds a machine name with a user name and password, read and written as child elements inside an
 * element the caller opens and closes.
 */
using System;
using System.Xml;
using SyviNia.Library;

namespace SyviNia.Common
{
	public class Computer : ISyviNiaXml, ICloneable
	{
		private string name;
		private string userName;
		private string password;

		#region Construction
		public Computer()
		{
		}

		public Computer(string name, string userName, string password)
		{
			this.name = name;
			this.userName = userName;
			this.password = password;
		}
		public Computer(XmlReader reader)
		{
			ReadOne(reader);
		}
		#endregion 

		#region Property definitions
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string UserName
		{
			get { return userName; }
			set { userName = value; }
		}

		public string Password
		{
			get { return password; }
			set { password = value; }
		}
		#endregion 
	
		#region ISyviNiaXml Members

		public virtual void Read(XmlReader reader)
		{
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				if (!ReadOne(reader))
					reader.Skip();
			}
		}

		public virtual void Write(XmlWriter writer)
		{
			writer.WriteElementString("Name", name);
			writer.WriteElementString("UserName", userName);
			// The password stays plain text in memory and passes through SimpleCrypt only at the
			// XML boundary; ReadOne reverses it with Decrypt.
			writer.WriteElementString("Password", SimpleCrypt.Encrypt(password));
		}

		/// <summary>
		/// Consumes known elements up to the parent's end tag and returns true, or returns false at
		/// the first unknown one, leaving the reader there so Read can skip it and continue.
		/// </summary>
		public virtual bool ReadOne(XmlReader reader)
		{
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "Name":
						name = reader.ReadElementString("Name");
						break;
					case "UserName":
						userName = reader.ReadElementString("UserName");
						break;
					case "Password":
						password = SimpleCrypt.Decrypt(reader.ReadElementString("Password"));
						break;
					default:
						return false;
				}
			}
			return true;
		}

		#endregion 
		#region ICloneable Members

		public object Clone()
		{
			Computer copy = new Computer();
			copy.name = name;
			copy.password = password;
			copy.userName = userName;
			return copy;
		}

		#endregion
	}
}
