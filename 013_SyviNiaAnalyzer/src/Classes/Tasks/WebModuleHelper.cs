/*
 * Helpers for publishing to web modules. They convert organization access rules into the web
 * module's access type and build text expressions, parsed by FunctionParser, that split report
 * data per user, manager or group. They also upload data through a WebModuleUploadStream whose
 * GUID identifies the upload. SplitExpression picks the expression shape from the publish mode and
 * calls BuildManagerExpression or BuildGroupingExpression for each user-info expression of the
 * schema.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Reports;
using System.Text;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public static class WebModuleHelper
	{
		public static VantageWebModule.Access ToWebModuleAccess(this Organization.Access access)
		{
			VantageWebModule.Access a = new SyviNia.Analyzer.VantageWebModule.Access();
			a.Everybody = access.Everybody;
			a.Attributed = access.Attributed;
			a.Managers = access.Managers;
			a.ManagerLevelRestriction = access.ManagerLevelRestriction;
			a.Specific = access.Specific;
			// The entity array is cloned so the copy does not share it; SpecificEntities must not
			// be null here.
			a.SpecificEntities = (string[])access.SpecificEntities.Clone();
			return a;
		}

		#region SplitExpression helper methods #@#

		public static bool IsOrInherits(Type ancestor, Type t)
		{
			return t == ancestor || t.IsSubclassOf(ancestor);
		}

		public static bool SchemaSupported(Type schema)
		{
			// A schema supports per-user splitting when the loader reports user info for it;
			// SplitExpression throws for schemas that fail this test.
			return SyviNia.Loader.Info.GetUserInfo(schema) != null;
		}

		public static string SplitIgnore(WebModulePublishSettings settings)
		{
			if (settings.Mode == PublishMode.PerGroup)
			{
				StringBuilder s = new StringBuilder();
				// Levels run from 0 to ModeGroupLevel inclusive, so level 1 gives two segments
				// such as "/A/B". Each segment is the key of that group alias's Unknown entry, or
				// "Miscellaneous".
				for (int l = 0; l <= settings.ModeGroupLevel; l++)
				{
					s.Append("/");
					Alias a = Analyzer.Aliases[Analyzer.Organization.GroupAliases[l]];
					s.Append(a != null && a.Unknown != null ? a.Unknown.Key : "Miscellaneous");
				}
				return s.ToString();
			}
			else
			{
				return "";
			}
		}

		private static string BuildGroupingExpression(int level, string target, bool subnets)
		{
			StringBuilder buffer = new StringBuilder();

			buffer.Append('(');

			// Builds one "/" + EscapeForwardSlash(Alias(...)) term per level, joined by " + ". For
			// level 1, target T and no subnets the result is ("/" + EscapeForwardSlash(Alias("G0",
			// T)) + "/" + EscapeForwardSlash(Alias("G1", T))), where G0 and G1 are GroupAliases[0]
			// and [1].
			for (int i = 0; i <= level; i++)
			{
				buffer.Append("\"/\" + ");
				buffer.Append("EscapeForwardSlash(Alias(\"");
				buffer.Append(Analyzer.Organization.GroupAliases[i]);
				if (subnets)
					buffer.Append(" by Subnet");
				buffer.Append("\", ");
				buffer.Append(target);
				buffer.Append(")) + ");
			}
			// Removes the trailing " + " left by the last term.
			if (buffer.Length > 0)
				buffer.Length -= 3;

			buffer.Append(')');
			return buffer.ToString();
		}

		private static string BuildManagerExpression(bool immediateSubs, string target, bool subnets)
		{
			StringBuilder buffer = new StringBuilder();

			buffer.Append('(');
			string fn = "GenerateImmediateManager(";
			if (!immediateSubs)
				fn = "GenerateAllManagers(";
			buffer.Append(fn);

			// E.g. immediate subordinates, target T, users:
			// (GenerateImmediateManager(Alias("Usernames", T ))). Otherwise GenerateAllManagers is
			// used, and "Subnets" replaces "Usernames" for IP targets.
			buffer.Append("Alias(\"" + (subnets ? "Subnets" : "Usernames") + "\", " + target + " ))");
            
			buffer.Append(')');
			return buffer.ToString();
		}

		public static string SplitExpression(WebModulePublishSettings settings, Type schema)
		{
			SyviNia.Common.UserInfoAttribute userInfo = SyviNia.Loader.Info.GetUserInfo(schema);
			if (userInfo == null)
				throw new InvalidOperationException("Schema not supported for per-user reports");

			if (userInfo.Expressions.Length == 0)
				throw new InvalidOperationException("Empty Expression");

			object expr = FunctionParser.Parse(userInfo.Expressions[0]);
			// Only the first expression is type-checked. If it yields an IPAddress, every alias
			// lookup below uses "Subnets" instead of "Usernames".
			bool isSubnet = FunctionParser.Verify(expr, schema) == typeof(System.Net.IPAddress);

			switch (settings.Mode)
			{
				case PublishMode.Custom:
					{
						// Returned as stored, possibly null.
						return settings.CustomExpression;
					}
				case PublishMode.PerUser:
					{
						if (userInfo.Expressions.Length == 0)
							return "\"(No user info)\"";
						else if (userInfo.Expressions.Length == 1)
							return string.Format(
								"Alias(\"{0}\", {1})",
								isSubnet ? "Subnets" : "Usernames",
								userInfo.Expressions[0]);
						else
						{
							// Several expressions are wrapped as StrArray(Alias(...), Alias(...)),
							// with one Alias per expression.
							StringBuilder buffer = new StringBuilder();
							buffer.Append("StrArray(");
							foreach (string exp in userInfo.Expressions)
							{
								buffer.Append("Alias(\"" + (isSubnet ? "Subnets" : "Usernames") + "\", ");
								buffer.Append(exp);
								buffer.Append("), ");
							}
							buffer.Length -= 2;		// lop off last ", "
							buffer.Append(")");
							return buffer.ToString();
						}
					}
				case PublishMode.PerManager:
					{
						if (userInfo.Expressions.Length == 0)
							return "\"(No user info)\"";
						else if (userInfo.Expressions.Length == 1)
							return BuildManagerExpression(settings.ImmediateSubordinates, userInfo.Expressions[0], isSubnet);
						else
						{
							StringBuilder buffer = new StringBuilder();
							buffer.Append("StrArray(");
							foreach (string exp in userInfo.Expressions)
							{
								buffer.Append(BuildManagerExpression(settings.ImmediateSubordinates, exp, isSubnet));
								buffer.Append(", ");
							}
							buffer.Length -= 2;		// lop off last ", "
							buffer.Append(")");
							return buffer.ToString();
						}

					}
				case PublishMode.PerGroup:
					{
						if (userInfo.Expressions.Length == 0)
							return "\"(No user info)\"";
						else if (userInfo.Expressions.Length == 1)
							return BuildGroupingExpression(settings.ModeGroupLevel, userInfo.Expressions[0], isSubnet);
						else
						{
							StringBuilder buffer = new StringBuilder();
							buffer.Append("StrArray(");
							foreach (string exp in userInfo.Expressions)
							{
								buffer.Append(BuildGroupingExpression(settings.ModeGroupLevel, exp, isSubnet));
								buffer.Append(", ");
							}
							buffer.Length -= 2;		// lop off last ", "
							buffer.Append(")");
							return buffer.ToString();
						}
					}
			}
			// Reached for modes with no case above, such as Single.
			return "";
		}
		#endregion

		public static Guid Upload(WebModuleClient client, string filename)
		{
			using (System.IO.Stream stream = System.IO.File.OpenRead(filename))
				return Upload(client, stream);
		}

		public static Guid Upload(WebModuleClient client, ISyviNiaXml obj)
		{
			using (WebModuleUploadStream uploadStream = new WebModuleUploadStream(client))
			{
				XmlSupport.Write(uploadStream, obj);
				// The GUID is read inside the using block, before the upload stream is disposed.
				return uploadStream.UploadGuid;
			}
		}

		public static Guid Upload(WebModuleClient client, System.IO.Stream data)
		{
			using (WebModuleUploadStream uploadStream = new WebModuleUploadStream(client))
			{
				StreamPipe.Pipe(data, uploadStream, 65536);
				return uploadStream.UploadGuid;
			}
		}

		public static void AddSynopsisLostConnection(Synopsis synopsis, WebModuleClient client)
		{
			// Falls back to "No message" when the client has no LastError.
			synopsis.Add(string.Format("Lost connection to web module '{0}'. Error was '{1}'",
				client,
				client.LastError != null ? client.LastError.Message : "No message"),
				SynopsisMessageType.Error);
		}
	}
}
