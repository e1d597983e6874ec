/*
 * A Windows Forms dialog where the user picks a licence type and then acts on it: borrowing a
 * floating or user licence for up to 15 days, installing a licence from a web confirmation code,
 * or saving user credentials, the licence server address and the proxy. The constructor fills the
 * form from the licence settings of CFRCompliance.LoggedWatcher, decrypting the stored password
 * and applying any saved server address to APIPrefixAddress. Validation writes the same values to
 * several stores: the executable's appSettings, auths.xml under the user's application data, the
 * store used by EllipseProtect.SaveLocalUserAuths, and the licence settings dictionary. Language
 * changes save the choice and reapply the form's localized resources. Licence operations go
 * through the EllipseProtect instance passed to the constructor.
 */
using El_protect;
using GestionLangues;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

/// <summary>
/// The form derives from EllipseProtect but sends borrow, install and licence-info calls to the
/// separate protect instance. It uses the inherited or outer APIPrefixAddress only as the current
/// server address.
/// </summary>
public class askLicence : EllipseProtect
{
	/// <summary>
	/// True only while the constructor sets the language radio buttons, so the language handler
	/// does not save the language or reload resources for that programmatic change.
	/// </summary>
	private readonly bool init;

	/// <summary>
	/// Only Annuler_Click sets this, to 1, just before closing. Otherwise it keeps the int default
	/// of 0, and code holding the form can read it after the form closes.
	/// </summary>
	public int cancel;

	/// <summary>
	/// The instance every licence query and operation in this form uses, including GetWebSite and
	/// the checks that decide whether BorrowPanel shows.
	/// </summary>
	private readonly EllipseProtect protect;

	private readonly Control control;

	private IContainer components;

	private Button EndpointBtn;

	private Button serveurCheckBTN;

	private Label label1;

	internal PictureBox PictureBox4;

	internal PictureBox PictureBox5;

	internal RadioButton RadioButton_français;

	internal RadioButton RadioButton_anglais;

	private Button HelpBtn;

	private Panel OldLicencesPanel;

	private TextBox website;

	private Button obtenirConfirmationBtn;

	private Label label10;

	private Label label8;

	private TextBox webConfirmationTxb;

	public Panel panel1;

	private Button BorrrowButton;

	private Label jours;

	private Label label2;

	private TextBox nbDayBorrowTxb;

	private Button ButtonOK2;

	private Panel UserLicencesPanel;

	private TextBox UserNameTxtBox;

	private TextBox CodeTxtBox;

	private Label label4;

	private Label label3;

	private Button ValidateBtn;

	private Panel LicencePnl;

	private RadioButton LicenceUserRdBtn;

	private RadioButton OldLicencesRdBtn;

	private RadioButton FlottantesRdBtn;

	private Label label5;

	private Label label6;

	private TextBox userLicenceNbDayBorrowTxtBox;

	private Button UserLicenceReservationBtn;

	private Button MDPForgottenBtn;

	private Panel BorrowPanel;

	private Label ErrorSaveAuthsLbl;

	private CheckBox ConfigChbx;

	private Panel ConfigPnl;

	private Label SrvLicenceLbl;

	private TextBox ServeurTxt;

	private Label SrvProxyLbl;

	private TextBox ProxyTxtBox;

	private Panel bottomPnl;

	private Label label7;

	private Panel TitlePnl;

	private Label Title2Lbl;

	private Panel CenterPnl;

	/// <summary>
	/// This property hides Control.Name, so the this.Name assignment in InitializeComponent sets it
	/// to "askLicence". Ok_Click passes its current value to InstallLicence.
	/// </summary>
	public string Name { get; set; }

	public string Email { get; set; }

	public string Code { get; set; }

	/// <summary>
	/// Ok_Click sets this from the trimmed confirmation box just before it calls InstallLicence.
	/// </summary>
	public string WebConfirmation { get; set; }

	public bool WebCheckbox { get; set; }

	/// <summary>
	/// The same key names are used in appSettings and in the licence settings dictionary, so both
	/// stores hold the credentials under identical keys.
	/// </summary>
	private static readonly string Username = "Username";

	private static readonly string Password = "Password";

	public elli_design.Design design = new elli_design.Design();

	/// <summary>
	/// Order matters here: InitializeComponent must run before any control is touched, and protect
	/// must be assigned before GetWebSite, which reads it.
	/// </summary>
	public askLicence(EllipseProtect _protect, Control _control)
	{
		control = _control;
		// Visual styles are enabled before InitializeComponent so the controls it creates pick
		// them up.
		Application.EnableVisualStyles();
		Application.DoEvents();
		GestionLangues.GestionLangues.lit_langue();
		InitializeComponent();
		WebCheckbox = false;
		protect = _protect;
		protect.GetLicenceInfo();
		// The URL is built once, from the licence state at construction time.
		website.Text = GetWebSite();
		ProxyTxtBox.Text = GetProxyFromDoc();
		TopMost = true;
		OldLicencesPanel.Visible = false;
		init = true;
		langues langue = GestionLangues.GestionLangues.lit_langue();
		if (langue == langues.francais)
		{
			RadioButton_français.Checked = true;
			RadioButton_anglais.Checked = false;
		}
		else
		{
			RadioButton_anglais.Checked = true;
			RadioButton_français.Checked = false;
		}
		init = false;
		Dictionary<string, string> licenceSettings = CFRCompliance.LoggedWatcher.Instance.GetLicenceSettings();
		string userName;
		// A missing key leaves userName null, which a TextBox shows as empty.
		licenceSettings.TryGetValue(Username, out userName);
		UserNameTxtBox.Text = userName;
		string password;
		licenceSettings.TryGetValue(Password, out password);
		// BorrowPanel stays hidden unless the licence is valid and the watcher reports user-server
		// mode. The language handler repeats this check after reloading resources.
		if (protect.IsLicenceOK() && CFRCompliance.LoggedWatcher.Instance.IsUserServer())
		{
			BorrowPanel.Visible = true;
			if (langue == langues.francais)
			{
				ValidateBtn.Text = "Modifier";
			}
			else
			{
				ValidateBtn.Text = "Modify";
			}
		}
		// The password is decrypted only when present; a missing key leaves the box empty.
		if (password != null)
		{
			CodeTxtBox.Text = EllipseProtect.Crypt.DecryptString(password);
		}
		string serverAddress;
		// A saved server address overrides APIPrefixAddress before it is shown.
		if (licenceSettings.TryGetValue("ServerAddress", out serverAddress))
		{
			APIPrefixAddress = serverAddress;
		}
		// ServeurTxt starts equal to APIPrefixAddress, so ConfigLicenceServer writes nothing
		// unless the user edits the text.
		ServeurTxt.Text = APIPrefixAddress;
	}

	/// <summary>
	/// Shared by BorrrowButton and ButtonOK2; the floating radio button decides which path runs.
	/// </summary>
	private void Ok_Click(object sender, EventArgs e)
	{
		if (FlottantesRdBtn.Checked)
		{
			// Days are clamped to 0..15, e.g. "-3" borrows 0 days and "20" borrows 15. Non-numeric
			// input shows an error without calling protect.
			if (int.TryParse(nbDayBorrowTxb.Text, out var result))
			{
				if (result < 0)
				{
					result = 0;
				}
				result = Math.Min(result, 15);
				// A false result from the borrow call shows no message. Only success is reported.
				if (protect.EmprunteLicenceCooperative(result))
				{
					double.TryParse(protect.GetLicenceInfo().licenceValidity, out var _);
					MessageBox.Show("Licence empruntée", "Licence empruntée", MessageBoxButtons.OK);
				}
			}
			else
			{
				MessageBox.Show("License has not been borrowed", "Error", MessageBoxButtons.OK);
			}
		}
		else
		{
			// Trimming makes whitespace-only input count as empty.
			WebConfirmation = webConfirmationTxb.Text.Trim();
			// An empty code opens the confirmation page instead of installing; the dialog stays
			// open.
			if (WebConfirmation == "")
			{
				GoToWebSite();
				return;
			}
			// InstallLicence's result is not checked. The dialog closes once the call returns.
			protect.InstallLicence(Name, Email, Code, WebConfirmation);
			Close();
		}
	}

	/// <summary>
	/// Shows whatever string ConnectServer.GetConnected returns, unchanged.
	/// </summary>
	private void ServeurCheckBTN_Click(object sender, EventArgs e)
	{
		MessageBox.Show(ConnectServer.GetConnected());
	}

	/// <summary>
	/// The restart happens only when the endpoint popup returns OK. Restart kills this process, so
	/// nothing after it runs on success.
	/// </summary>
	private void EndpointBtn_Click(object sender, EventArgs e)
	{
		Form form = new EndpointPopUp();
		form.ShowDialog();
		if (form.DialogResult == DialogResult.OK)
		{
			new InformationPopUp("L'application doit redémarrer pour enregistrer vos changements!").ShowDialog();
			Restart();
		}
	}

	/// <summary>
	/// Starts the new instance before killing this one. Kill skips normal form closing, so anything
	/// to keep must already be saved. If starting fails, this process keeps running and the user is
	/// asked to restart by hand.
	/// </summary>
	public static void Restart()
	{
		try
		{
			// Process.Start on the executable path launches a second copy before this one is
			// killed.
			Process.Start(Application.ExecutablePath);
			Process.GetCurrentProcess().Kill();
		}
		catch
		{
			new InformationPopUp("Echec lors du redémarrage de l'application veuillez redémarrer manuellement").ShowDialog();
		}
	}

	/// <summary>
	/// The language picks the path segment: French gives the fr page, any other language the en
	/// page. A fresh GetLicenceInfo call each time makes the query reflect the current licence
	/// state.
	/// </summary>
	public string GetWebSite()
	{
		string text = "https://ixsato.com/en/licence_check/";
		if (GestionLangues.GestionLangues.lit_langue() == langues.francais)
		{
			text = "https://ixsato.com/fr/licence_check/";
		}
		LicenceInfo licenceInfo = protect.GetLicenceInfo();
		// With a valid licence the query also carries name, activation code and email; otherwise
		// only machine identifiers and software. Every value is URL-encoded.
		if (licenceInfo.isOK())
		{
			return text + "?cf-n=" + HttpUtility.UrlEncode(licenceInfo.name) + "&cf-c=" + HttpUtility.UrlEncode(licenceInfo.activationCode) + "&cf-e=" + HttpUtility.UrlEncode(licenceInfo.email) + "&cf-m=" + HttpUtility.UrlEncode(EllipseProtect.GetMachineUUID()) + "&cf-t=" + HttpUtility.UrlEncode(protect.software) + "&cf-mac=" + HttpUtility.UrlEncode(EllipseProtect.GetMachineRealMACADRESS());
		}
		return text + "?&cf-m=" + HttpUtility.UrlEncode(EllipseProtect.GetMachineUUID()) + "&cf-mac=" + HttpUtility.UrlEncode(EllipseProtect.GetMachineRealMACADRESS()) + "&cf-t=" + HttpUtility.UrlEncode(protect.software);
	}

	/// <summary>
	/// On .NET Framework, Process.Start with a URL opens it in the default browser.
	/// </summary>
	public void GoToWebSite()
	{
		Process.Start(GetWebSite());
	}

	private void ObtenirConfirmationBtn_Click(object sender, EventArgs e)
	{
		GoToWebSite();
	}

	/// <summary>
	/// Reads proxyAddress from the single basicHttpBinding binding in this application's config
	/// file. A missing attribute or any load error gives an empty string.
	/// </summary>
	private string GetProxyFromDoc()
	{
		try
		{
			string value = "";
			// Single throws when there are zero or several binding elements; the catch then
			// returns an empty proxy.
			XElement xElement = XElement.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Elements("system.serviceModel").Elements("bindings")
				.Elements("basicHttpBinding")
				.Elements("binding")
				.Single();
			// A binding without the attribute leaves value empty rather than throwing.
			if (xElement.Attribute("proxyAddress") != null)
			{
				value = xElement.Attribute("proxyAddress").Value;
			}
			return value;
		}
		catch (Exception)
		{
		}
		return "";
	}

	/// <summary>
	/// Steps run in a fixed order: coherence check, server address, then credentials and proxy. The
	/// server address is saved even when the user name is empty.
	/// </summary>
	private void ValidateBtn_Click(object sender, EventArgs e)
	{
		// Disabled while saving and re-enabled on every exit path, including the failed coherence
		// check.
		ValidateBtn.Enabled = false;
		// The proxy text is captured before validation, and GetProxyFromDoc re-reads the config
		// file for each comparison.
		string proxy = ProxyTxtBox.Text;
		if (!VerifyCoherentValues())
		{
			ValidateBtn.Enabled = true;
			return;
		}
		string serverAddress = ServeurTxt.Text;
		// A failed save only shows a message. The credential steps below still run.
		ConfigLicenceServer(serverAddress);
		string userName = UserNameTxtBox.Text;
		string password = CodeTxtBox.Text;
		if (userName.Length > 0)
		{
			// Each save returns false on failure instead of throwing, so both are always
			// attempted.
			bool serverAuthSaved = SetServerAuth(userName, password);
			bool localAuthSaved = EllipseProtect.SaveLocalUserAuths(userName, password, serverAddress);
			// Credentials are written to two stores; the error label shows only when both writes
			// fail, and is hidden again once one succeeds.
			ErrorSaveAuthsLbl.Visible = !serverAuthSaved && !localAuthSaved;
			Dictionary<string, string> licenceSettings = CFRCompliance.LoggedWatcher.Instance.GetLicenceSettings();
			// The password is encrypted before it goes into licence settings; the constructor
			// decrypts it when reading back.
			password = EllipseProtect.Crypt.EncryptString(password);
			licenceSettings[Password] = password;
			licenceSettings[Username] = userName;
			CFRCompliance.LoggedWatcher.Instance.SetLicenceSettings(licenceSettings);
			// Non-empty proxy that differs from the config file sets it; an empty one that differs
			// clears it; an unchanged value touches nothing.
			if (proxy.Length > 0 && proxy != GetProxyFromDoc())
			{
				SetProxy(proxy);
			}
			else if (proxy != GetProxyFromDoc())
			{
				EllipseProtect.UnsetProxy();
			}
			// Subscribers hear about validation only after the credentials and proxy steps have
			// finished.
			OnValidateAskLicence(new AskLicenceEventArgs());
		}
		else
		{
			// An empty user name clears the saved credentials and raises no ValidateAskLicence
			// event.
			UnsetServerAuth();
			if (proxy != GetProxyFromDoc())
			{
				EllipseProtect.UnsetProxy();
			}
		}
		ValidateBtn.Enabled = true;
	}

	protected virtual void OnValidateAskLicence(AskLicenceEventArgs e)
	{
		this.ValidateAskLicence?.Invoke(this, e);
	}

	public event EventHandler<AskLicenceEventArgs> ValidateAskLicence;

	/// <summary>
	/// Returns true when both fields are empty or both are filled. Example: user "" with password
	/// "x" gives false and a warning.
	/// </summary>
	private bool VerifyCoherentValues()
	{
		string userName = UserNameTxtBox.Text;
		string password = CodeTxtBox.Text;
		// A password without a user name is refused; a user name without a password is allowed.
		if (userName.Length == 0 && password.Length != 0)
		{
			MessageBox.Show("Renseignez le nom et le mot de passe de l'utilisateur!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Writes to the executable's own config file. Any exception, for example a save the process
	/// cannot perform, turns into false. The password is stored encrypted, as in the licence
	/// settings.
	/// </summary>
	public bool SetServerAuth(string name, string code)
	{
		try
		{
			Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			AppSettingsSection appSettings = configuration.AppSettings;
			// Remove before Add so the key holds only the new value.
			appSettings.Settings.Remove(Username);
			appSettings.Settings.Add(Username, name);
			appSettings.Settings.Remove(Password);
			appSettings.Settings.Add(Password, EllipseProtect.Crypt.EncryptString(code));
			configuration.Save(ConfigurationSaveMode.Modified);
			// Refreshes the cached section so later reads through ConfigurationManager see the
			// saved values.
			ConfigurationManager.RefreshSection("appSettings");
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Unlike SetServerAuth, a failure here shows an error box instead of returning a flag.
	/// </summary>
	private void UnsetServerAuth()
	{
		try
		{
			Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			AppSettingsSection appSettings = configuration.AppSettings;
			appSettings.Settings.Remove(Username);
			appSettings.Settings.Remove(Password);
			configuration.Save(ConfigurationSaveMode.Modified);
			ConfigurationManager.RefreshSection("appSettings");
		}
		catch (Exception)
		{
			MessageBox.Show("Erreur lors de la configuration de la licence!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}

	/// <summary>
	/// Examples: "20" borrows 15 days, "-1" shows a message and borrows nothing, and "abc" reports
	/// that nothing was borrowed.
	/// </summary>
	private void UserLicenceReservation_Click(object sender, EventArgs e)
	{
		if (int.TryParse(userLicenceNbDayBorrowTxtBox.Text, out var result))
		{
			// Negative days are rejected here rather than clamped; values above 15 are capped.
			if (result < 0)
			{
				MessageBox.Show("Please enter a positive number", "Error", MessageBoxButtons.OK);
				return;
			}
			result = Math.Min(result, 15);
			// A false result from EmprunteUserLicence shows no message.
			if (protect.EmprunteUserLicence(result))
			{
				double.TryParse(protect.GetLicenceInfo().licenceValidity, out var _);
				MessageBox.Show("Licence empruntée", "Licence empruntée", MessageBoxButtons.OK);
			}
		}
		else
		{
			MessageBox.Show("License has not been borrowed", "Error", MessageBoxButtons.OK);
		}
	}

	private void MDPForgottenBtn_Click(object sender, EventArgs e)
	{
		Process.Start("https://app.ixsato.com");
	}

	/// <summary>
	/// Runs before the reservation click when focus moves to the button, so a typed "40" is already
	/// "15" by the time UserLicenceReservation_Click parses it.
	/// </summary>
	private void UserLicenceNbDayBorrowTxtBox_Leave(object sender, EventArgs e)
	{
		TextBox textBox = (TextBox)sender;
		// Only numbers above 15 are reset; non-numeric or negative text is left for the
		// reservation click to handle.
		if (int.TryParse(textBox.Text, out var result) && result > 15)
		{
			if (GestionLangues.GestionLangues.lit_langue() == langues.francais)
			{
				MessageBox.Show("Durée d'emprunt de 15 jours maximum");
			}
			else
			{
				MessageBox.Show("Borrow allowed for max 15 days");
			}
			textBox.Text = "15";
		}
	}

	private void ConfigChbx_CheckedChanged(object sender, EventArgs e)
	{
		ConfigPnl.Visible = ConfigChbx.Checked;
		if (ConfigChbx.Checked)
		{
			// The 130-pixel shift keeps ValidateBtn below the configuration panel; both branches
			// must stay paired.
			ValidateBtn.Top += 130;
		}
		else
		{
			ValidateBtn.Top -= 130;
		}
	}

	/// <summary>
	/// Example: changing ServeurTxt from the current address to a new URL writes it to appSettings
	/// and auths.xml. If one write fails, the old address stays in effect and the admin-mode
	/// message appears.
	/// </summary>
	private void ConfigLicenceServer(string address)
	{
		// Runs only when the address changed. Both config writes must succeed before licence
		// settings and APIPrefixAddress take the new value; otherwise they keep the old one.
		if (address != APIPrefixAddress)
		{
			bool addressSaved = SetServerAddress(address);
			bool localAddressSaved = LocalSaveServerAddress(address);
			if (addressSaved && localAddressSaved)
			{
				Dictionary<string, string> licenceSettings = CFRCompliance.LoggedWatcher.Instance.GetLicenceSettings();
				// Removing first makes the Add below succeed whether or not the key already
				// exists.
				if (licenceSettings.ContainsKey("ServerAddress"))
				{
					licenceSettings.Remove("ServerAddress");
				}
				licenceSettings.Add("ServerAddress", address);
				CFRCompliance.LoggedWatcher.Instance.SetLicenceSettings(licenceSettings);
				APIPrefixAddress = address;
			}
			else
			{
				MessageBox.Show("Lancer Ixsato en mode admin pour enregistrer les modifications", "Attention", MessageBoxButtons.OK);
			}
		}
	}

	private void ServeurTxt_Leave(object sender, EventArgs e)
	{
		string address = ServeurTxt.Text;
		if (address.Length == 0)
		{
			MessageBox.Show("Veuillez renseignez une adresse de serveur !", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			// Empty or non-absolute addresses revert to APIPrefixAddress, so validation always
			// reads a well-formed URL.
			ServeurTxt.Text = APIPrefixAddress;
		}
		else if (!Uri.IsWellFormedUriString(address, UriKind.Absolute))
		{
			MessageBox.Show("L'adresse du serveur n'est pas une url valide !", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			ServeurTxt.Text = APIPrefixAddress;
		}
	}

	/// <summary>
	/// Same remove-add-save-refresh pattern as SetServerAuth, for the ServerAddress key only. Any
	/// exception turns into false.
	/// </summary>
	public bool SetServerAddress(string address)
	{
		try
		{
			Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			AppSettingsSection appSettings = configuration.AppSettings;
			appSettings.Settings.Remove("ServerAddress");
			appSettings.Settings.Add("ServerAddress", address);
			configuration.Save(ConfigurationSaveMode.Modified);
			ConfigurationManager.RefreshSection("appSettings");
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Static, and independent of any form state. It writes the address into auths.xml under
	/// Application.UserAppDataPath.
	/// </summary>
	protected static bool LocalSaveServerAddress(string address)
	{
		try
		{
			XmlDocument xmlDocument = new XmlDocument();
			// Needs auths.xml to exist with an Auths root; a missing file or root throws, and the
			// method returns false.
			xmlDocument.Load(Application.UserAppDataPath + "/auths.xml");
			XmlNode xmlNode = xmlDocument.SelectSingleNode("Auths");
			XmlElement xmlElement = xmlNode.SelectSingleNode("ServerAddress") as XmlElement;
			if (xmlElement == null)
			{
				xmlElement = xmlDocument.CreateElement("ServerAddress");
			}
			xmlElement.InnerText = address;
			// AppendChild on a node already in the document moves it to the end, so an existing
			// ServerAddress is updated, not duplicated.
			xmlNode.AppendChild(xmlElement);
			xmlDocument.Save(Application.UserAppDataPath + "/auths.xml");
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Hides only the English option and its picture, so French stays selectable.
	/// </summary>
	public void Hide_langage()
	{
		RadioButton_anglais.Visible = false;
		PictureBox5.Visible = false;
	}

	/// <summary>
	/// Marks the close as a cancel before closing, so cancel reads 1 afterwards.
	/// </summary>
	private void Annuler_Click(object sender, EventArgs e)
	{
		cancel = 1;
		Close();
	}

	/// <summary>
	/// The message is French whatever language is selected.
	/// </summary>
	public void Delai_depasse()
	{
		label10.Text = "Date de validité dépassée, veuillez réactiver votre licence en récuperant un code de confirmation sur:";
	}

	/// <summary>
	/// The two branches differ only in the language they save. Each builds a new resource manager
	/// and reapplies it to the form and its controls.
	/// </summary>
	private void RadioButton_français_CheckedChanged(object sender, EventArgs e)
	{
		// Only the French button has this handler; it fires when either language button is
		// toggled, since both share bottomPnl.
		if (init)
		{
			return;
		}
		langues langue;
		if (RadioButton_français.Checked)
		{
			langue = langues.francais;
			GestionLangues.GestionLangues.enregistre_langue(langue);
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(askLicence));
			componentResourceManager.ApplyResources(this, "$this");
			GestionLangues.GestionLangues.applyResources(componentResourceManager, Controls);
			GestionLangues.GestionLangues.applyResources(componentResourceManager, label10.TopLevelControl.Controls);
		}
		else
		{
			langue = langues.anglais;
			GestionLangues.GestionLangues.enregistre_langue(langue);
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(askLicence));
			componentResourceManager.ApplyResources(this, "$this");
			GestionLangues.GestionLangues.applyResources(componentResourceManager, Controls);
			GestionLangues.GestionLangues.applyResources(componentResourceManager, label10.TopLevelControl.Controls);
		}
		// Reapplying resources resets control texts, so the borrow panel and validate button text
		// are set again afterwards.
		if (protect.IsLicenceOK() && CFRCompliance.LoggedWatcher.Instance.IsUserServer())
		{
			BorrowPanel.Visible = true;
			if (langue == langues.francais)
			{
				ValidateBtn.Text = "Modifier";
			}
			else
			{
				ValidateBtn.Text = "Modify";
			}
		}
	}

	/// <summary>
	/// Opens a help video in the default browser.
	/// </summary>
	private void HelpBtn_Click(object sender, EventArgs e)
	{
		Process.Start("https://www.youtube.com/watch?v=IfnCjCPfQTQ");
	}

	/// <summary>
	/// Example: for keys {"Username","Password"} with only Username in appSettings, the result has
	/// one entry.
	/// </summary>
	private static Dictionary<string, string> ReadAppSettings(string[] keys)
	{
		try
		{
			AppSettingsSection appSettingsSection = (AppSettingsSection)ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("appSettings");
			if (appSettingsSection.Settings.Count != 0)
			{
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				string[] allKeys = appSettingsSection.Settings.AllKeys;
				foreach (string key in allKeys)
				{
					// Only requested keys that exist are returned; no settings or any error yields
					// an empty dictionary.
					if (Array.Exists(keys, (string x) => x == key))
					{
						dictionary.Add(key, appSettingsSection.Settings[key].Value);
					}
				}
				return dictionary;
			}
			return new Dictionary<string, string>();
		}
		catch (Exception)
		{
			return new Dictionary<string, string>();
		}
	}

	/// <summary>
	/// Title2Lbl copies the checked button's text, so it follows the language resources currently
	/// applied.
	/// </summary>
	private void LicenceTypeRdBtn_CheckedChanged(object sender, EventArgs e)
	{
		// Called for both the unchecked and the checked button; the chain acts on whichever is now
		// checked.
		if (FlottantesRdBtn.Checked)
		{
			OldLicencesPanel.Visible = false;
			UserLicencesPanel.Visible = false;
			Title2Lbl.Text = FlottantesRdBtn.Text;
		}
		else if (LicenceUserRdBtn.Checked)
		{
			OldLicencesPanel.Visible = false;
			UserLicencesPanel.Visible = true;
			Title2Lbl.Text = LicenceUserRdBtn.Text;
		}
		else if (OldLicencesRdBtn.Checked)
		{
			OldLicencesPanel.Visible = true;
			UserLicencesPanel.Visible = false;
			Title2Lbl.Text = OldLicencesRdBtn.Text;
		}
	}

	/// <summary>
	/// Clicking a flag only checks its radio button. The language change then runs through
	/// RadioButton_français_CheckedChanged like a direct click.
	/// </summary>
	private void PictureBox4_Click(object sender, EventArgs e)
	{
		RadioButton_français.Checked = true;
	}

	private void PictureBox5_Click(object sender, EventArgs e)
	{
		RadioButton_anglais.Checked = true;
	}

	/// <summary>
	/// components is disposed only when it was created and disposal is explicit. The base class
	/// then releases the form's controls.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Each control takes its text, size and position from the form's resources, then gets colours
	/// and handlers. The French and user-licence radios are checked before their CheckedChanged
	/// handlers are attached, so no handler runs during setup. Panel visibility and Title2Lbl
	/// therefore come from resources until the first change.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(askLicence));
		this.EndpointBtn = new System.Windows.Forms.Button();
		this.serveurCheckBTN = new System.Windows.Forms.Button();
		this.label1 = new System.Windows.Forms.Label();
		this.RadioButton_français = new System.Windows.Forms.RadioButton();
		this.RadioButton_anglais = new System.Windows.Forms.RadioButton();
		this.OldLicencesPanel = new System.Windows.Forms.Panel();
		this.ButtonOK2 = new System.Windows.Forms.Button();
		this.website = new System.Windows.Forms.TextBox();
		this.obtenirConfirmationBtn = new System.Windows.Forms.Button();
		this.label10 = new System.Windows.Forms.Label();
		this.label8 = new System.Windows.Forms.Label();
		this.webConfirmationTxb = new System.Windows.Forms.TextBox();
		this.UserLicencesPanel = new System.Windows.Forms.Panel();
		this.ValidateBtn = new System.Windows.Forms.Button();
		this.ConfigPnl = new System.Windows.Forms.Panel();
		this.SrvLicenceLbl = new System.Windows.Forms.Label();
		this.ServeurTxt = new System.Windows.Forms.TextBox();
		this.SrvProxyLbl = new System.Windows.Forms.Label();
		this.ProxyTxtBox = new System.Windows.Forms.TextBox();
		this.ConfigChbx = new System.Windows.Forms.CheckBox();
		this.ErrorSaveAuthsLbl = new System.Windows.Forms.Label();
		this.BorrowPanel = new System.Windows.Forms.Panel();
		this.label6 = new System.Windows.Forms.Label();
		this.userLicenceNbDayBorrowTxtBox = new System.Windows.Forms.TextBox();
		this.UserLicenceReservationBtn = new System.Windows.Forms.Button();
		this.label5 = new System.Windows.Forms.Label();
		this.MDPForgottenBtn = new System.Windows.Forms.Button();
		this.UserNameTxtBox = new System.Windows.Forms.TextBox();
		this.CodeTxtBox = new System.Windows.Forms.TextBox();
		this.label4 = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.panel1 = new System.Windows.Forms.Panel();
		this.Title2Lbl = new System.Windows.Forms.Label();
		this.LicencePnl = new System.Windows.Forms.Panel();
		this.TitlePnl = new System.Windows.Forms.Panel();
		this.label7 = new System.Windows.Forms.Label();
		this.OldLicencesRdBtn = new System.Windows.Forms.RadioButton();
		this.FlottantesRdBtn = new System.Windows.Forms.RadioButton();
		this.LicenceUserRdBtn = new System.Windows.Forms.RadioButton();
		this.jours = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.nbDayBorrowTxb = new System.Windows.Forms.TextBox();
		this.BorrrowButton = new System.Windows.Forms.Button();
		this.bottomPnl = new System.Windows.Forms.Panel();
		this.PictureBox4 = new System.Windows.Forms.PictureBox();
		this.PictureBox5 = new System.Windows.Forms.PictureBox();
		this.HelpBtn = new System.Windows.Forms.Button();
		this.CenterPnl = new System.Windows.Forms.Panel();
		this.OldLicencesPanel.SuspendLayout();
		this.UserLicencesPanel.SuspendLayout();
		this.ConfigPnl.SuspendLayout();
		this.BorrowPanel.SuspendLayout();
		this.panel1.SuspendLayout();
		this.LicencePnl.SuspendLayout();
		this.TitlePnl.SuspendLayout();
		this.bottomPnl.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(PictureBox4)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(PictureBox5)).BeginInit();
		base.SuspendLayout();
		resources.ApplyResources(this.EndpointBtn, "EndpointBtn");
		this.EndpointBtn.BackColor = System.Drawing.Color.Transparent;
		this.EndpointBtn.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
		this.EndpointBtn.Name = "EndpointBtn";
		this.EndpointBtn.UseVisualStyleBackColor = false;
		this.EndpointBtn.Click += new System.EventHandler(EndpointBtn_Click);
		resources.ApplyResources(this.serveurCheckBTN, "serveurCheckBTN");
		this.serveurCheckBTN.BackColor = System.Drawing.Color.Transparent;
		this.serveurCheckBTN.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
		this.serveurCheckBTN.Name = "serveurCheckBTN";
		this.serveurCheckBTN.UseVisualStyleBackColor = false;
		this.serveurCheckBTN.Click += new System.EventHandler(ServeurCheckBTN_Click);
		resources.ApplyResources(this.label1, "label1");
		this.label1.ForeColor = System.Drawing.Color.Black;
		this.label1.Name = "label1";
		resources.ApplyResources(this.RadioButton_français, "RadioButton_français");
		this.RadioButton_français.Checked = true;
		this.RadioButton_français.Name = "RadioButton_français";
		this.RadioButton_français.TabStop = true;
		this.RadioButton_français.UseVisualStyleBackColor = true;
		this.RadioButton_français.CheckedChanged += new System.EventHandler(RadioButton_français_CheckedChanged);
		resources.ApplyResources(this.RadioButton_anglais, "RadioButton_anglais");
		this.RadioButton_anglais.Name = "RadioButton_anglais";
		this.RadioButton_anglais.UseVisualStyleBackColor = true;
		resources.ApplyResources(this.OldLicencesPanel, "OldLicencesPanel");
		this.OldLicencesPanel.BackColor = System.Drawing.Color.Transparent;
		this.OldLicencesPanel.Controls.Add(this.ButtonOK2);
		this.OldLicencesPanel.Controls.Add(this.website);
		this.OldLicencesPanel.Controls.Add(this.obtenirConfirmationBtn);
		this.OldLicencesPanel.Controls.Add(this.label10);
		this.OldLicencesPanel.Controls.Add(this.label8);
		this.OldLicencesPanel.Controls.Add(this.webConfirmationTxb);
		this.OldLicencesPanel.Name = "OldLicencesPanel";
		resources.ApplyResources(this.ButtonOK2, "ButtonOK2");
		this.ButtonOK2.BackColor = System.Drawing.Color.White;
		this.ButtonOK2.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
		this.ButtonOK2.Name = "ButtonOK2";
		this.ButtonOK2.UseVisualStyleBackColor = false;
		this.ButtonOK2.Click += new System.EventHandler(Ok_Click);
		resources.ApplyResources(this.website, "website");
		this.website.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.website.Name = "website";
		this.website.ReadOnly = true;
		resources.ApplyResources(this.obtenirConfirmationBtn, "obtenirConfirmationBtn");
		this.obtenirConfirmationBtn.BackColor = System.Drawing.Color.White;
		this.obtenirConfirmationBtn.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
		this.obtenirConfirmationBtn.Name = "obtenirConfirmationBtn";
		this.obtenirConfirmationBtn.UseVisualStyleBackColor = false;
		this.obtenirConfirmationBtn.Click += new System.EventHandler(ObtenirConfirmationBtn_Click);
		resources.ApplyResources(this.label10, "label10");
		this.label10.Name = "label10";
		resources.ApplyResources(this.label8, "label8");
		this.label8.ForeColor = System.Drawing.Color.Black;
		this.label8.Name = "label8";
		resources.ApplyResources(this.webConfirmationTxb, "webConfirmationTxb");
		this.webConfirmationTxb.Name = "webConfirmationTxb";
		resources.ApplyResources(this.UserLicencesPanel, "UserLicencesPanel");
		this.UserLicencesPanel.BackColor = System.Drawing.Color.Transparent;
		this.UserLicencesPanel.Controls.Add(this.ValidateBtn);
		this.UserLicencesPanel.Controls.Add(this.ConfigPnl);
		this.UserLicencesPanel.Controls.Add(this.ConfigChbx);
		this.UserLicencesPanel.Controls.Add(this.ErrorSaveAuthsLbl);
		this.UserLicencesPanel.Controls.Add(this.BorrowPanel);
		this.UserLicencesPanel.Controls.Add(this.MDPForgottenBtn);
		this.UserLicencesPanel.Controls.Add(this.UserNameTxtBox);
		this.UserLicencesPanel.Controls.Add(this.CodeTxtBox);
		this.UserLicencesPanel.Controls.Add(this.label4);
		this.UserLicencesPanel.Controls.Add(this.label3);
		this.UserLicencesPanel.Name = "UserLicencesPanel";
		resources.ApplyResources(this.ValidateBtn, "ValidateBtn");
		this.ValidateBtn.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
		this.ValidateBtn.Name = "ValidateBtn";
		this.ValidateBtn.UseVisualStyleBackColor = false;
		this.ValidateBtn.Click += new System.EventHandler(ValidateBtn_Click);
		resources.ApplyResources(this.ConfigPnl, "ConfigPnl");
		this.ConfigPnl.BackColor = System.Drawing.Color.Transparent;
		this.ConfigPnl.Controls.Add(this.SrvLicenceLbl);
		this.ConfigPnl.Controls.Add(this.ServeurTxt);
		this.ConfigPnl.Controls.Add(this.SrvProxyLbl);
		this.ConfigPnl.Controls.Add(this.ProxyTxtBox);
		this.ConfigPnl.Name = "ConfigPnl";
		resources.ApplyResources(this.SrvLicenceLbl, "SrvLicenceLbl");
		this.SrvLicenceLbl.Name = "SrvLicenceLbl";
		resources.ApplyResources(this.ServeurTxt, "ServeurTxt");
		this.ServeurTxt.Name = "ServeurTxt";
		this.ServeurTxt.Leave += new System.EventHandler(ServeurTxt_Leave);
		resources.ApplyResources(this.SrvProxyLbl, "SrvProxyLbl");
		this.SrvProxyLbl.Name = "SrvProxyLbl";
		resources.ApplyResources(this.ProxyTxtBox, "ProxyTxtBox");
		this.ProxyTxtBox.Name = "ProxyTxtBox";
		resources.ApplyResources(this.ConfigChbx, "ConfigChbx");
		this.ConfigChbx.Name = "ConfigChbx";
		this.ConfigChbx.UseVisualStyleBackColor = true;
		this.ConfigChbx.CheckedChanged += new System.EventHandler(ConfigChbx_CheckedChanged);
		resources.ApplyResources(this.ErrorSaveAuthsLbl, "ErrorSaveAuthsLbl");
		this.ErrorSaveAuthsLbl.BackColor = System.Drawing.Color.White;
		this.ErrorSaveAuthsLbl.Name = "ErrorSaveAuthsLbl";
		resources.ApplyResources(this.BorrowPanel, "BorrowPanel");
		this.BorrowPanel.Controls.Add(this.label6);
		this.BorrowPanel.Controls.Add(this.userLicenceNbDayBorrowTxtBox);
		this.BorrowPanel.Controls.Add(this.UserLicenceReservationBtn);
		this.BorrowPanel.Controls.Add(this.label5);
		this.BorrowPanel.Name = "BorrowPanel";
		resources.ApplyResources(this.label6, "label6");
		this.label6.Name = "label6";
		resources.ApplyResources(this.userLicenceNbDayBorrowTxtBox, "userLicenceNbDayBorrowTxtBox");
		this.userLicenceNbDayBorrowTxtBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.userLicenceNbDayBorrowTxtBox.Name = "userLicenceNbDayBorrowTxtBox";
		this.userLicenceNbDayBorrowTxtBox.Leave += new System.EventHandler(UserLicenceNbDayBorrowTxtBox_Leave);
		resources.ApplyResources(this.UserLicenceReservationBtn, "UserLicenceReservationBtn");
		this.UserLicenceReservationBtn.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
		this.UserLicenceReservationBtn.Name = "UserLicenceReservationBtn";
		this.UserLicenceReservationBtn.UseVisualStyleBackColor = false;
		this.UserLicenceReservationBtn.Click += new System.EventHandler(UserLicenceReservation_Click);
		resources.ApplyResources(this.label5, "label5");
		this.label5.Name = "label5";
		resources.ApplyResources(this.MDPForgottenBtn, "MDPForgottenBtn");
		this.MDPForgottenBtn.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
		this.MDPForgottenBtn.Name = "MDPForgottenBtn";
		this.MDPForgottenBtn.UseVisualStyleBackColor = false;
		this.MDPForgottenBtn.Click += new System.EventHandler(MDPForgottenBtn_Click);
		resources.ApplyResources(this.UserNameTxtBox, "UserNameTxtBox");
		this.UserNameTxtBox.Name = "UserNameTxtBox";
		resources.ApplyResources(this.CodeTxtBox, "CodeTxtBox");
		this.CodeTxtBox.Name = "CodeTxtBox";
		this.CodeTxtBox.UseSystemPasswordChar = true;
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		resources.ApplyResources(this.panel1, "panel1");
		this.panel1.Controls.Add(this.Title2Lbl);
		this.panel1.Controls.Add(this.UserLicencesPanel);
		this.panel1.Controls.Add(this.LicencePnl);
		this.panel1.Controls.Add(this.OldLicencesPanel);
		this.panel1.Controls.Add(this.label1);
		this.panel1.Controls.Add(this.serveurCheckBTN);
		this.panel1.Controls.Add(this.EndpointBtn);
		this.panel1.Controls.Add(this.jours);
		this.panel1.Controls.Add(this.label2);
		this.panel1.Controls.Add(this.nbDayBorrowTxb);
		this.panel1.Controls.Add(this.BorrrowButton);
		this.panel1.Controls.Add(this.bottomPnl);
		this.panel1.Controls.Add(this.CenterPnl);
		this.panel1.Name = "panel1";
		resources.ApplyResources(this.Title2Lbl, "Title2Lbl");
		this.Title2Lbl.BackColor = System.Drawing.Color.Transparent;
		this.Title2Lbl.ForeColor = System.Drawing.Color.DimGray;
		this.Title2Lbl.Name = "Title2Lbl";
		this.LicencePnl.BackColor = System.Drawing.Color.WhiteSmoke;
		this.LicencePnl.Controls.Add(this.TitlePnl);
		this.LicencePnl.Controls.Add(this.OldLicencesRdBtn);
		this.LicencePnl.Controls.Add(this.FlottantesRdBtn);
		this.LicencePnl.Controls.Add(this.LicenceUserRdBtn);
		resources.ApplyResources(this.LicencePnl, "LicencePnl");
		this.LicencePnl.Name = "LicencePnl";
		this.TitlePnl.BackColor = System.Drawing.Color.FromArgb(196, 205, 210);
		this.TitlePnl.Controls.Add(this.label7);
		resources.ApplyResources(this.TitlePnl, "TitlePnl");
		this.TitlePnl.Name = "TitlePnl";
		resources.ApplyResources(this.label7, "label7");
		this.label7.Name = "label7";
		resources.ApplyResources(this.OldLicencesRdBtn, "OldLicencesRdBtn");
		this.OldLicencesRdBtn.Name = "OldLicencesRdBtn";
		this.OldLicencesRdBtn.UseVisualStyleBackColor = true;
		this.OldLicencesRdBtn.CheckedChanged += new System.EventHandler(LicenceTypeRdBtn_CheckedChanged);
		resources.ApplyResources(this.FlottantesRdBtn, "FlottantesRdBtn");
		this.FlottantesRdBtn.Name = "FlottantesRdBtn";
		this.FlottantesRdBtn.UseVisualStyleBackColor = true;
		this.FlottantesRdBtn.CheckedChanged += new System.EventHandler(LicenceTypeRdBtn_CheckedChanged);
		resources.ApplyResources(this.LicenceUserRdBtn, "LicenceUserRdBtn");
		this.LicenceUserRdBtn.Checked = true;
		this.LicenceUserRdBtn.Name = "LicenceUserRdBtn";
		this.LicenceUserRdBtn.TabStop = true;
		this.LicenceUserRdBtn.UseVisualStyleBackColor = true;
		this.LicenceUserRdBtn.CheckedChanged += new System.EventHandler(LicenceTypeRdBtn_CheckedChanged);
		resources.ApplyResources(this.jours, "jours");
		this.jours.Name = "jours";
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		resources.ApplyResources(this.nbDayBorrowTxb, "nbDayBorrowTxb");
		this.nbDayBorrowTxb.Name = "nbDayBorrowTxb";
		resources.ApplyResources(this.BorrrowButton, "BorrrowButton");
		this.BorrrowButton.BackColor = System.Drawing.Color.Transparent;
		this.BorrrowButton.Name = "BorrrowButton";
		this.BorrrowButton.UseVisualStyleBackColor = false;
		this.BorrrowButton.Click += new System.EventHandler(Ok_Click);
		this.bottomPnl.BackColor = System.Drawing.Color.WhiteSmoke;
		this.bottomPnl.Controls.Add(this.PictureBox4);
		this.bottomPnl.Controls.Add(this.PictureBox5);
		this.bottomPnl.Controls.Add(this.RadioButton_français);
		this.bottomPnl.Controls.Add(this.HelpBtn);
		this.bottomPnl.Controls.Add(this.RadioButton_anglais);
		resources.ApplyResources(this.bottomPnl, "bottomPnl");
		this.bottomPnl.Name = "bottomPnl";
		resources.ApplyResources(this.PictureBox4, "PictureBox4");
		this.PictureBox4.Name = "PictureBox4";
		this.PictureBox4.TabStop = false;
		this.PictureBox4.Click += new System.EventHandler(PictureBox4_Click);
		resources.ApplyResources(this.PictureBox5, "PictureBox5");
		this.PictureBox5.Name = "PictureBox5";
		this.PictureBox5.TabStop = false;
		this.PictureBox5.Click += new System.EventHandler(PictureBox5_Click);
		resources.ApplyResources(this.HelpBtn, "HelpBtn");
		this.HelpBtn.BackColor = System.Drawing.Color.White;
		this.HelpBtn.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
		this.HelpBtn.Name = "HelpBtn";
		this.HelpBtn.UseVisualStyleBackColor = false;
		this.HelpBtn.Click += new System.EventHandler(HelpBtn_Click);
		resources.ApplyResources(this.CenterPnl, "CenterPnl");
		this.CenterPnl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.CenterPnl.ForeColor = System.Drawing.Color.Silver;
		this.CenterPnl.Name = "CenterPnl";
		resources.ApplyResources(this, "$this");
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.White;
		base.Controls.Add(this.panel1);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		this.Name = "askLicence";
		base.ShowInTaskbar = false;
		base.WindowState = System.Windows.Forms.FormWindowState.Maximized;
		this.OldLicencesPanel.ResumeLayout(false);
		this.OldLicencesPanel.PerformLayout();
		this.UserLicencesPanel.ResumeLayout(false);
		this.UserLicencesPanel.PerformLayout();
		this.ConfigPnl.ResumeLayout(false);
		this.ConfigPnl.PerformLayout();
		this.BorrowPanel.ResumeLayout(false);
		this.BorrowPanel.PerformLayout();
		this.panel1.ResumeLayout(false);
		this.panel1.PerformLayout();
		this.LicencePnl.ResumeLayout(false);
		this.LicencePnl.PerformLayout();
		this.TitlePnl.ResumeLayout(false);
		this.TitlePnl.PerformLayout();
		this.bottomPnl.ResumeLayout(false);
		this.bottomPnl.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(PictureBox4)).EndInit();
		((System.ComponentModel.ISupportInitialize)(PictureBox5)).EndInit();
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	/// <summary>
	/// Carries no data. Receiving the event is itself the signal that a non-empty user name was
	/// saved.
	/// </summary>
	public class AskLicenceEventArgs : EventArgs
	{
	}
}
