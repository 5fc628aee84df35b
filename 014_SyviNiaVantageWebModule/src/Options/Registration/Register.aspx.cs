/*
 * Lets an admin register the product in two stages: a submit panel collects name, company, email
 * and a three-part serial, and an unlock panel then accepts the unlock string. The shared
 * VantageWeb.Registration object carries the state between requests, and its Submit flag picks
 * which panel shows. Button handlers run after Page_Load and before OnLoadComplete, so the panels
 * are chosen and filled only after a handler has changed Submit or the stored details. A failed
 * unlock request shows a manual panel with the string to paste into a web page instead.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Common;
using System.Text;
using System.Text.RegularExpressions;

namespace SyviNia.Vantage.WebModule.Options.Registration
{
	public class Register : Page
	{
		static readonly string[] Countries = new string[] { "AFGHANISTAN", "ALBANIA", "ALGERIA", "AMERICAN SAMOA", "ANDORRA", "ANGOLA", "ANGUILLA", "ANTIGUA AND BARBUDA", "ARGENTINA", "ARMENIA", "ARUBA", "AUSTRALIA", "AUSTRIA", "AZERBAIJAN", "BAHAMAS", "BAHRAIN", "BANGLADESH", "BARBADOS", "BELARUS", "BELGIUM", "BELIZE", "BENIN", "BERMUDA", "BHUTAN", "BOLIVIA", "BOSNIA AND HERZEGOWINA", "BOTSWANA", "BRAZIL", "BRUNEI DARUSSALAM", "BULGARIA", "BURKINA FASO", "BURMA", "BURUNDI", "CAMBODIA", "CAMEROON", "CANADA", "CAPE VERDE", "CAYMAN ISLANDS", "CENTRAL AFRICAN REPUBLIC", "CHAD", "CHANNEL ISLANDS (JERSEY AND GUERNSEY)", "CHILE", "CHINA", "CHRISTMAS ISLAND", "COCOS (KEELING) ISLANDS", "COLOMBIA", "COMOROS", "CONGO", "CONGO, DEMOCRATIC REPUBLIC OF THE", "COOK ISLANDS", "COSTA RICA", "COTE D IVOIRE", "COZUMEL", "CROATIA (HRVATSKA)", "CUBA", "CYPRUS", "CZECH REPUBLIC", "DENMARK", "DJIBOUTI", "DOMINICA", "DOMINICAN REPUBLIC", "EAST TIMOR", "ECUADOR", "EGYPT", "EL SALVADOR", "EQUATORIAL GUINEA", "ERITREA", "ESTONIA", "ETHIOPIA", "FALKLAND (MALVINAS) ISLANDS", "FAROE ISLANDS", "FEDERATED STATES OF MICRONESIA", "FIJI", "FINLAND", "FRANCE", "FRENCH GUIANA", "FRENCH POLYNESIA", "GABON", "GAMBIA", "GEORGIA", "GERMANY", "GHANA", "GIBRALTAR", "GREECE", "GREENLAND", "GRENADA", "GUADELOUPE", "GUAM", "GUATEMALA", "GUINEA", "GUINEA-BISSAU", "GUYANA", "HAITI", "HOLY SEE (VATICAN CITY STATE)", "HONDURAS", "HONG KONG", "HUNGARY", "ICELAND", "INDIA", "INDONESIA", "IRAN", "IRAQ", "IRELAND", "ISLE OF MAN", "ISRAEL", "ITALY", "JAMAICA", "JAPAN", "JORDAN", "KAZAKHSTAN", "KENYA", "KIRIBATI", "KUWAIT", "KYRGYZSTAN", "LAOS", "LATVIA", "LEBANON", "LESOTHO", "LIBERIA", "LIBYA", "LIECHTENSTEIN", "LITHUANIA", "LUXEMBOURG", "MACAU", "MACEDONIA", "MADAGASCAR", "MALAWI", "MALAYSIA", "MALDIVES", "MALI", "MALTA", "MARSHALL ISLANDS", "MARTINIQUE", "MAURITANIA", "MAURITIUS", "MAYOTTE", "MEXICO", "MOLDOVA", "MONACO", "MONGOLIA", "MONTSERRAT", "MOROCCO", "MOZAMBIQUE", "MYANMAR", "NAMIBIA", "NAURU", "NEPAL", "NETHERLANDS ANTILLES", "NETHERLANDS, THE", "NEW CALEDONIA", "NEW ZEALAND", "NICARAGUA", "NIGER", "NIGERIA", "NIUE", "NORFOLK ISLAND", "NORTH KOREA", "NORTHERN IRELAND", "NORTHERN MARIANA ISLANDS", "NORWAY", "OMAN", "PAKISTAN", "PALAU", "PANAMA", "PAPUA NEW GUINEA", "PARAGUAY", "PERU", "PHILIPPINES", "PITCAIRN", "POLAND", "PORTUGAL", "PUERTO RICO", "QATAR", "REUNION ISLAND", "ROMANIA", "RUSSIA", "RWANDA", "SAINT BARTS", "SAINT KITTS AND NEVIS", "SAINT LUCIA", "SAINT MARTIN/SINT MAARTEN", "SAINT VINCENT AND GRENADINES", "SAMOA", "SAN MARINO", "SAO TOME AND PRINCIPE", "SAUDI ARABIA", "SCOTLAND", "SENEGAL", "SERBIA AND MONTENEGRO (YUGOSLAVIA)", "SEYCHELLES", "SIERRA LEONE", "SINGAPORE", "SLOVAKIA", "SLOVENIA", "SOLOMON ISLANDS", "SOMALIA", "SOUTH AFRICA", "SOUTH KOREA", "SPAIN", "SRI LANKA", "ST. HELENA", "ST. PIERRE AND MIQUELON", "SUDAN", "SURINAME", "SVALBARD AND JAN MAYEN ISLANDS", "SWAZILAND", "SWEDEN", "SWITZERLAND", "SYRIA", "TAIWAN", "TAJIKISTAN", "TANZANIA", "THAILAND", "TOGO", "TOKELAU", "TONGA", "TRINIDAD AND TOBAGO", "TUNISIA", "TURKEY", "TURKMENISTAN", "TURKS AND CAICOS ISLANDS", "TUVALU", "UGANDA", "UKRAINE", "UNITED ARAB EMIRATES", "UNITED KINGDOM", "UNITED STATES", "URUGUAY", "UZBEKISTAN", "VANUATU", "VENEZUELA", "VIETNAM", "VIRGIN ISLANDS (BRITISH)", "VIRGIN ISLANDS (U.S.)", "WALES", "WALLIS AND FUTUNA ISLANDS", "WESTERN SAHARA", "YEMEN", "ZAIRE", "ZAMBIA", "ZIMBABWE" };
		protected Controls.OptionsList OptionsList;
		protected Controls.StatusLabel statusLabel;
		protected Panel manualPanel;
		protected Label Label31;
		protected Label manualstring;
		protected Label manualUnlockInfo;
		protected Label Label30;
		protected Label manualEmail;
		protected Panel submitPanel;
		protected Label Label1;
		protected Label Label2;
		protected TextBox nameBox;
		protected Label Label3;
		protected TextBox companyBox;
		protected Label Label4;
		protected TextBox emailBox;
		protected Label Label5;
		protected Label Label28;
		protected TextBox serial1Box;
		protected TextBox serial2Box;
		protected TextBox serial3Box;
		protected Button submitButton;
		protected Panel unlockPanel;
		protected Label Label13;
		protected Label Label14;
		protected Label nameLabel;
		protected Label Label15;
		protected Label companyLabel;
		protected Label Label16;
		protected Label emailLabel;
		protected Label Label17;
		protected Label serialLabel;
		protected Button editDetailsButton;
		protected Label Label25;
		protected Label Label26;
		protected TextBox unlockBox;
		protected Button unlockButton;
		static Regex emailValidator = new Regex(@".*@.*\..*", RegexOptions.Compiled);
		/// <summary>
		/// Set by a failed submit so OnLoadComplete keeps the user's typed values instead of
		/// reloading the stored ones.
		/// </summary>
		bool doNotLoadFields = false;
		protected void Page_Load(object sender, EventArgs e)
		{
			if (!VantageWeb.EnsureAll(this, "Options", false))
				return;
			LoginInfo login = VantageWeb.GetLogin(this);
			// Only an admin login may use the form; anyone else gets the AdminOnly message
			// pointing back to /Options/Registration.
			if (login == null || !login.IsAdmin)
			{
				VantageWeb.ShowMessage(this, VantageWeb.Localize("Options.Registration.AdminOnly"), "/Options/Registration");
				return;
			}
		}

		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);

			RegistrationInfo reg = VantageWeb.Registration;
			// Exactly one of the two panels is visible: the submit panel while Submit is false,
			// the unlock panel once it is true.
			submitPanel.Visible = !reg.Submit;
			unlockPanel.Visible = reg.Submit;

			if (submitPanel.Visible && !doNotLoadFields)
			{
				nameBox.Text = reg.Username;
				companyBox.Text = reg.Company;
				emailBox.Text = reg.Email;
				//Parse serial into 3 bits
				string[] bits = reg.Serial != null && reg.Serial.Length == 16 ? reg.Serial.Substring(2).Split('-') : null;
				// The serial is split only when it is 16 characters long: the first two characters
				// are dropped and the rest split on '-', so 'XY1234-5678-9012' gives 1234, 5678
				// and 9012; any other length leaves all three boxes empty.
				serial1Box.Text = bits != null ? bits[0] : "";
				serial2Box.Text = bits != null ? bits[1] : "";
				serial3Box.Text = bits != null ? bits[2] : "";
			}

			if (unlockPanel.Visible)
			{
				nameLabel.Text = reg.Username;
				companyLabel.Text = reg.Company;
				emailLabel.Text = reg.Email;
				serialLabel.Text = reg.Serial;
			}
		}
		/// <summary>
		/// True for any string holding a non-whitespace character; null, '' and '   ' fail.
		/// </summary>
		static bool ValidString(string input)
		{
			return input != null && input.Trim().Length > 0;
		}
		static bool ValidEmail(string input)
		{
			if (!ValidString(input))
				return false;
			return emailValidator.IsMatch(input);
		}
		/// <summary>
		/// Empty or whitespace-only input fails first; the rest must parse as an int, so '12a'
		/// fails.
		/// </summary>
		static bool ValidNumber(string input)
		{
			if (!ValidString(input))
				return false;
			int temp;
			return int.TryParse(input, out temp);
		}
		/// <summary>
		/// A serial group must parse as a number and be exactly four characters long, so '0042'
		/// passes and '42' fails.
		/// </summary>
		static bool ValidSerialPortion(string input)
		{
			return ValidNumber(input) && input.Length == 4;
		}
		protected void submitButton_Click(object sender, EventArgs e)
		{
			//Validate all fields
			StringBuilder errors = new StringBuilder();
			// Every check runs, so one submit reports all failing fields, each message followed by
			// a line break.
			if (!ValidString(nameBox.Text))
				errors.Append(VantageWeb.Localize("Options.Registration.Error.NeedFullName") + "<br />");
			if (!ValidString(companyBox.Text))
				errors.Append(VantageWeb.Localize("Options.Registration.Error.NeedCompany") + "<br />");
			if (!ValidEmail(emailBox.Text))
				errors.Append(VantageWeb.Localize("Options.Registration.Error.NeedEmail") + "<br />");
			if (!ValidSerialPortion(serial1Box.Text) || !ValidSerialPortion(serial2Box.Text) || !ValidSerialPortion(serial3Box.Text))
				errors.Append(VantageWeb.Localize("Options.Registration.Error.NeedValidSerial") + "<br />");
			if (errors.Length > 0)
			{
				statusLabel.SetStatus(false, errors.ToString());
				// Without this, OnLoadComplete would overwrite the rejected input with the stored
				// registration.
				doNotLoadFields = true;
				return;
			}

			// Details are committed before the unlock request, so they are kept even if the
			// request fails; the fields this form does not ask for are set to '-'.
			RegistrationInfo reg = VantageWeb.Registration;
			reg.Username = nameBox.Text;
			reg.Company = companyBox.Text;
			reg.Email = emailBox.Text;
			reg.Address1 = "-";
			reg.Address2 = "-";
			reg.City = "-";
			reg.State = "-";
			reg.Postcode = "-";
			reg.Country = "-";
			reg.Phone = "-";
			reg.Fax = "-";
			// Built in the shape OnLoadComplete parses back: the localized prefix, then the three
			// groups joined by '-'.
			reg.Serial = VantageWeb.Localize("Options.Registration.SerialPrefix") + serial1Box.Text + "-" + serial2Box.Text + "-" + serial3Box.Text;
			reg.Commit();
			try
			{
				SyviNia.Common.Registration.RequestUnlock(VantageWeb.Badge, reg);
				// Submit is set and committed only after RequestUnlock returns without throwing,
				// which makes OnLoadComplete switch to the unlock panel.
				reg.Submit = true;
				reg.Commit();
				statusLabel.SetStatus(true, VantageWeb.Localize("Options.Registration.UnlockRequestSuccess"));
				manualPanel.Visible = false; 
			}
			catch (Exception ex)
			{
				// On any exception Submit stays false, so the submit panel remains; the manual
				// panel shows the registration's manual string, the page to paste it into and the
				// address the file goes to.
				reg.Submit = false;				
				statusLabel.SetStatus(false, VantageWeb.Localize("Options.Registration.UnlockRequestFailed", ex.Message) + "<p> <li>If you are unable to access the Internet from this computer but have a proxy server available. Try setting your Proxy Options and trying again: " + "<a href='../Proxy.aspx' ><font color=\"blue\"> Proxy Options</font></a>" + "<p> <li>If you cannot access the Internet; you can request a manual unlock file from us.");
				manualPanel.Visible = true;
				manualstring.Text = reg.GetManualStringNonEscaped();
				manualUnlockInfo.Text = "Copy and Paste the above text into the webpage at: " + "<a href='http://vendor.example/manualregistration' target=\"_blank\"><font color=\"blue\">http://vendor.example/manualregistration</font></a>";
				manualEmail.Text = "Your registration file will be sent to: " + reg.Email;				
			}
		}
		protected void editDetailsButton_Click(object sender, EventArgs e)
		{
			// Clearing Submit makes OnLoadComplete show the submit panel again with the stored
			// details loaded; nothing is committed here.
			VantageWeb.Registration.Submit = false;
		}
		protected void unlockButton_Click(object sender, EventArgs e)
		{
			if (!ValidString(unlockBox.Text))
			{
				statusLabel.SetStatus(false, VantageWeb.Localize("Options.Registration.Error.NeedValidUnlock"));
				return;
			}
			// The previous unlock string is kept so it can be put back if VerifyUnlock throws; the
			// new one is committed, and the box cleared, only after verification succeeds.
			RegistrationInfo reg = VantageWeb.Registration;
			string oldString = reg.Unlock;
			reg.Unlock = unlockBox.Text;
			try
			{
				SyviNia.Common.Registration.VerifyUnlock(VantageWeb.Badge, reg);
				statusLabel.SetStatus(true, VantageWeb.Localize("Options.Registration.UnlockVerifySuccess"));
				reg.Commit();
				unlockBox.Text = "";
			}
			catch (Exception ex)
			{
				statusLabel.SetStatus(false, VantageWeb.Localize("Options.Registration.UnlockVerifyFailed", ex.Message));
				reg.Unlock = oldString;
			}
		}
	}
}
