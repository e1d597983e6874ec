/*
 * Drives the licence dialog by reading its private controls through reflection, setting their text
 * or checked state and clicking its validate button, then checking the raised event, the saved
 * licence settings, the layout and the language. Each test gets a fresh dialog from Ouvrir, and
 * reopening shows what a new dialog reloads from what the previous one saved. The constructor
 * points XDG_CONFIG_HOME at a new temporary folder before any dialog exists. Dispose closes the
 * last dialog, restores the variable, deletes the folder and writes back the configuration text
 * captured when the test object was built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CFRCompliance;
using El_protect;
using GestionLangues;
using Xunit;

// Drives the dialog through its controls, behind the licence server's stand-in, which refuses. The
// application data (Mono's XDG_CONFIG_HOME) is a temporary folder, so the user's own files are untouched;
// the test host's configuration file, which the dialog writes, is put back as it was.
public class AskLicenceTests : IDisposable
{
    /// <summary>
    /// A random name under the temp path, so each test instance gets its own folder and settings
    /// saved by one test cannot reach another.
    /// </summary>
    private readonly string appData = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    /// <summary>
    /// Read before the constructor overwrites the variable; it is null when the variable was unset,
    /// and Dispose then sets null back, which removes it.
    /// </summary>
    private readonly string appDataUser = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    /// <summary>
    /// Field initialisers run before the constructor body, so this text is read before any dialog
    /// can write to the file.
    /// </summary>
    private readonly string configuration = File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
    private readonly EllipseProtect protect;
    private askLicence dialog;

    public AskLicenceTests()
    {
        Directory.CreateDirectory(appData);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
        protect = new EllipseProtect { software = "ELLISETTING" };
    }

    public void Dispose()
    {
        // Null when the test opened no dialog; the null-conditional calls then skip both steps.
        dialog?.Close();
        dialog?.Dispose();
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appDataUser);
        Directory.Delete(appData, true);
        File.WriteAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, configuration);
    }

    private askLicence Ouvrir()
    {
        // Only the newest dialog is kept in the field for Dispose, so the earlier one is closed
        // here.
        dialog?.Close();
        dialog = new askLicence(protect, null);
        dialog.Show();
        return dialog;
    }

    private T Champ<T>(string nom)
    {
        // A misspelt name makes GetField return null, and the GetValue call then throws, failing
        // the test.
        return (T)typeof(askLicence).GetField(nom, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
    }

    [Fact]
    public void Saving_credentials_keeps_them_with_the_password_encrypted_and_raises_the_event()
    {
        Ouvrir();
        int valide = 0;
        dialog.ValidateAskLicence += (s, e) => valide++;
        Champ<TextBox>("UserNameTxtBox").Text = "jean";
        Champ<TextBox>("CodeTxtBox").Text = "secret";
        Champ<TextBox>("ServeurTxt").Text = "http://localhost:8081/";

        // PerformClick runs the button's click handling as a user click would, using the three
        // boxes filled just above.
        Champ<Button>("ValidateBtn").PerformClick();

        Assert.Equal(1, valide);
        Dictionary<string, string> settings = LoggedWatcher.Instance.GetLicenceSettings();
        Assert.Equal("jean", settings["Username"]);
        // Only inequality is checked: the stored password must not be the typed text, whatever
        // form it takes.
        Assert.NotEqual("secret", settings["Password"]);
        Assert.Equal("http://localhost:8081/", settings["ServerAddress"]);
        // A new dialog over the same settings must fill its boxes back, with the password shown as
        // typed.
        Ouvrir();
        Assert.Equal("jean", Champ<TextBox>("UserNameTxtBox").Text);
        Assert.Equal("secret", Champ<TextBox>("CodeTxtBox").Text);
        Assert.Equal("http://localhost:8081/", Champ<TextBox>("ServeurTxt").Text);
    }

    [Fact]
    public void Saving_with_no_user_name_raises_no_event()
    {
        Ouvrir();
        int valide = 0;
        dialog.ValidateAskLicence += (s, e) => valide++;

        Champ<Button>("ValidateBtn").PerformClick();

        Assert.Equal(0, valide);
        Assert.False(LoggedWatcher.Instance.GetLicenceSettings().ContainsKey("Username"));
    }

    [Fact]
    public void The_configuration_box_shows_the_server_panel_and_moves_the_validate_button()
    {
        Ouvrir();
        Button valider = Champ<Button>("ValidateBtn");
        int top = valider.Top;
        Assert.False(Champ<Panel>("ConfigPnl").Visible);

        // Ticking shows the panel, moves the button 130 pixels down and fills the server box with
        // the API prefix address.
        Champ<CheckBox>("ConfigChbx").Checked = true;
        Assert.True(Champ<Panel>("ConfigPnl").Visible);
        Assert.Equal(top + 130, valider.Top);
        Assert.Equal(EllipseProtect.APIPrefixAddress, Champ<TextBox>("ServeurTxt").Text);

        Champ<CheckBox>("ConfigChbx").Checked = false;
        Assert.False(Champ<Panel>("ConfigPnl").Visible);
        Assert.Equal(top, valider.Top);
    }

    [Fact]
    public void Switching_to_english_changes_the_texts_and_is_kept()
    {
        Ouvrir();
        Assert.Equal("Valider", Champ<Button>("ValidateBtn").Text);
        Champ<CheckBox>("ConfigChbx").Checked = true;
        // Top is taken with the panel already open, so the language switch must leave this layout
        // unchanged.
        int top = Champ<Button>("ValidateBtn").Top;

        Champ<RadioButton>("RadioButton_anglais").Checked = true;

        Assert.True(Champ<Panel>("ConfigPnl").Visible);
        Assert.Equal(top, Champ<Button>("ValidateBtn").Top);
        Assert.Equal("Validate", Champ<Button>("ValidateBtn").Text);
        Assert.Equal("User name", Champ<Label>("label3").Text);
        // The language is read back through GestionLangues rather than from the dialog, so the
        // choice outlives it; the reopened dialog shows English labels at once.
        Assert.Equal(langues.anglais, GestionLangues.GestionLangues.lit_langue());
        Ouvrir();
        Assert.Equal("Password", Champ<Label>("label4").Text);
    }
}
