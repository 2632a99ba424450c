/*
 * Drives the settings dialog end to end. Each test starts the program through AppDriver and opens
 * ConfigForm with Settings, which registers an action for the form before clicking the config
 * button. The actions change private controls looked up by name with AppDriver.Field. Results are
 * then checked in three ways: in a later dialog, through ConfigManager sections, or against the
 * newest user.config that UserFile finds. Restart proves that a value survives a program start.
 * Refuse collects the error text that a refused OK or Apply shows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dorbevel.Controls;
using Dorbevel.Logger.Objects;
using eTuber.Configuration;
using eTuber.Configuration.Controls;
using Xunit;

namespace eTuber.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Unchecks two comm types and sets the default duration to five minutes, then confirms
        /// with OK. After a restart it checks three effects: the page list, the logger search and
        /// the start dialog.
        /// </summary>
        [Fact]
        public void SettingsAppliedWithOKAreInEffectAfterARestart()
        {
            using (AppDriver app = new AppDriver())
            {
                Settings(app, form =>
                {
                    // The entries unchecked here drive the later assertions: no iWrap category
                    // page and no COM logger in the search.
                    CheckedListBox types = AppDriver.Field<CheckedListBox>(Page<CommTypesConfigPage>(form), "_chkLstBxTypes");
                    types.SetItemChecked(2, false);
                    types.SetItemChecked(3, false);
                    // Only the time of day counts, because the start dialog later reads back
                    // TimeOfDay; the date part of the picker value is arbitrary.
                    AppDriver.Field<DateTimePicker>(Page<MeasurementConfigPage>(form), "_pickerDuration").Value = new DateTime(2000, 1, 1, 0, 5, 0);
                    AppDriver.Click(form, "_btnOK");
                });
                // Closing saves the settings again; the comm types must survive that save.
                app.Restart();

                string categories = null;
                // This starts as true, so Assert.False below fails if the dialog never runs the
                // action.
                bool comChecked = true;
                Settings(app, form =>
                {
                    // The Category of every page is joined into one string, so a single substring
                    // check shows whether an iWrap page still exists.
                    categories = string.Join("|", AppDriver.Field<List<IConfigPage>>(form, "_pages").Select(p => p.Category));
                    comChecked = AppDriver.Field<CheckedListBox>(Page<CommTypesConfigPage>(form), "_chkLstBxTypes").GetItemChecked(3);
                    form.Close();
                });
                Assert.DoesNotContain("iWrap", categories);
                Assert.False(comChecked);

                // The search lists no Com logger; the start dialog offers the stored duration.
                string[] loggers = null;
                // This is registered before _btnSelect is clicked, so the list form is handled as
                // soon as it is shown.
                AppDriver.OnShown<LoggerListForm>(form =>
                {
                    ListView list = AppDriver.Field<ListView>(form, "_listViewLoggers");
                    // Waits until the list has entries and _btnUpdate is enabled again, so the
                    // names are not read from a partial list.
                    AppDriver.WaitFor(() => list.Items.Count > 0 && AppDriver.Field<Button>(form, "_btnUpdate").Enabled);
                    loggers = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    // First throws if this logger is missing, so a search that misses it fails
                    // here before the Contains check below.
                    list.Items.Cast<ListViewItem>().First(i => i.Text == "eTuber-BT-0815").Selected = true;
                    AppDriver.Click(form, "_btnSelect");
                });
                app.Click("_btnSelect");
                Assert.Contains("eTuber-BT-0815", loggers);
                Assert.DoesNotContain("eTuber-COM-7007", loggers);
                // The start button is clicked only after the main form holds a logger and has left
                // its selecting state.
                Assert.True(AppDriver.WaitFor(() => app.Form.CurrentlySelectedLogger != null && !app.Form.IsSelectingALogger));
                TimeSpan duration = TimeSpan.Zero;
                // The start dialog is only read and closed, so no measurement starts; its picker
                // must show the five minutes stored before the restart.
                AppDriver.OnShown<StartMeasurementForm>(form =>
                {
                    duration = AppDriver.Field<DateTimePicker>(form, "_pickerMeasDuration").Value.TimeOfDay;
                    form.Close();
                });
                app.Click("_btnStart");
                Assert.Equal(TimeSpan.FromMinutes(5), duration);
            }
        }

        /// <summary>
        /// Makes four refusals in order (duplicate class name, bad maximum, blank save path, zero
        /// duration), then edits a value and leaves with Abort.
        /// </summary>
        [Fact]
        public void WrongValuesAreRefusedWithTheirMessageAndAbortStoresNothing()
        {
            using (AppDriver app = new AppDriver())
            {
                string savePath = ConfigManager.GetSection<LoggerDataConfiguration>("LoggerData").StdSavePath;
                string userFile = File.ReadAllText(UserFile);
                List<string> messages = new List<string>();
                bool stayedOpen = false;
                Settings(app, form =>
                {
                    LoadClassesConfigPage classes = Page<LoadClassesConfigPage>(form);
                    ListBox list = AppDriver.Field<ListBox>(classes, "_lstBxClasses");
                    TextBox name = AppDriver.Field<TextBox>(classes, "_txtBxName");
                    TextBox max = AppDriver.Field<TextBox>(classes, "_txtBxMax");
                    // Row 1 is the second load class. Giving it "0 - 10", the name of the first
                    // class, must be refused with the name error.
                    list.SelectedIndex = 1;
                    name.Text = "0 - 10";
                    Refuse(form, "_btnApply", messages);
                    name.Text = "10 - 20";
                    // A valid name with a maximum of 5 is refused with the maximum error. After
                    // that the maximum is put back to 20.
                    max.Text = "5";
                    Refuse(form, "_btnApply", messages);
                    max.Text = "20";
                    // A path of one blank is refused on OK with the save path error.
                    AppDriver.Field<TextBox>(Page<LoggerDataConfigPage>(form), "_txtBxStdSavePath").Text = " ";
                    Refuse(form, "_btnOK", messages);
                    AppDriver.Field<TextBox>(Page<LoggerDataConfigPage>(form), "_txtBxStdSavePath").Text = savePath;
                    // Midnight is a duration of zero, and it is refused with the duration error.
                    AppDriver.Field<DateTimePicker>(Page<MeasurementConfigPage>(form), "_pickerDuration").Value = new DateTime(2000, 1, 1);
                    Refuse(form, "_btnOK", messages);
                    // This is read inside the action, while the dialog still runs: after four
                    // refusals it must still be open.
                    stayedOpen = form.Visible;
                    // A value changed and then aborted is not stored.
                    AppDriver.Field<DateTimePicker>(Page<MeasurementConfigPage>(form), "_pickerDuration").Value = new DateTime(2000, 1, 1, 0, 7, 0);
                    AppDriver.Click(form, "_btnAbort");
                });
                // The keys follow the order of the four refusals. Each message must contain the
                // text looked up for its key with the main form's resource key.
                string[] keys = { "LoadClassesConfigNameError", "LoadClassesConfigMaxError", "LoggerDataConfigStdSavePathError", "StartMeasDurationError" };
                Assert.Equal(keys.Length, messages.Count);
                for (int loop = 0; loop < keys.Length; loop++)
                {
                    Assert.Contains(LocalizationManager.GetString(keys[loop], app.Form.ResourceKey), messages[loop]);
                }
                Assert.True(stayedOpen);
                // The whole file read before the dialog opened must be unchanged, so neither the
                // refused clicks nor Abort wrote the user settings.
                Assert.Equal(userFile, File.ReadAllText(UserFile));
                app.Restart();
                // After a restart the stored values are those from before the dialog: the original
                // path, a maximum of 20 for class 1 and two minutes, not the aborted seven.
                Assert.Equal(savePath, ConfigManager.GetSection<LoggerDataConfiguration>("LoggerData").StdSavePath);
                Assert.Equal(20.0, ConfigManager.GetSection<LoadClassesConfiguration>("LoadClasses").LoadClasses.Cast<LoadClassElement>().ElementAt(1).Max);
                Assert.Equal(TimeSpan.FromMinutes(2), ConfigManager.GetSection<MeasurementConfiguration>("MeasurementConfiguration").DefaultMeasurementDuration);
            }
        }

        [Fact]
        public void GeneralPageChangesTheCultureAndStoresItForTheNextStart()
        {
            // The dialog changes the thread's UI culture. The finally block puts the old culture
            // back, so later tests on this thread do not run in German.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                using (AppDriver app = new AppDriver())
                {
                    string okText = null;
                    Settings(app, form =>
                    {
                        // Both texts are set to "-", so any real text read afterwards can only
                        // come from localization running again after the culture change.
                        AppDriver.Field<Button>(app.Form, "_btnSelect").Text = "-";
                        AppDriver.Field<Button>(form, "_btnOK").Text = "-";
                        Page<GeneralConfigPage>(form).SelectedCulture = CultureInfo.GetCultureInfo("de");
                        // Apply comes before OK, so the OK text can be read while the dialog is
                        // still open and already localized again.
                        AppDriver.Click(form, "_btnApply");
                        okText = AppDriver.Field<Button>(form, "_btnOK").Text;
                        AppDriver.Click(form, "_btnOK");
                    });
                    // CultureChanged localized the main window and the dialog again.
                    Assert.Equal("de", Thread.CurrentThread.CurrentUICulture.Name);
                    Assert.Equal("Select", app.Text("_btnSelect").Trim());
                    // The expected text comes from a resource lookup in the new culture, not from
                    // a fixed string.
                    Assert.Equal(LocalizationManager.GetString("ConfigButtonOK", app.Form.ResourceKey), okText);
                    app.Restart();
                    // After a restart the culture is read back from the stored settings.
                    Assert.Equal("de", ConfigManager.GetSection<MainFormConfiguration>("MainForm").Culture.Name);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void UpgradeKeepsTheCommTypesOfTheEarlierSettings()
        {
            using (AppDriver app = new AppDriver())
            {
                // The program is closed, so the settings directory can be switched and an earlier
                // file placed there before the next start.
                app.Close();
                // Without an entry assembly (test runner) the settings version is 0.0.0.0; "0.0" sorts below it.
                string folder = Path.Combine(app.Folder, "upgrade");
                Directory.CreateDirectory(Path.Combine(folder, "0.0"));
                // The earlier file turns Com off, turns USB2 on and has no Bluetooth entry.
                File.WriteAllText(Path.Combine(folder, "0.0", "user.config"),
                    "<configuration><CommTypes><Types><add Name=\"Com\" Enabled=\"false\"/><add Name=\"USB2\" Enabled=\"true\"/></Types></CommTypes></configuration>");
                ConfigManager.SettingsDirectory = folder;
                app.Start();

                CommTypeElementCollection types = ConfigManager.GetSection<CommTypesConfiguration>("CommTypes").CommTypes;
                // USB2 appears only in the earlier file, so it exists only if the upgrade took
                // entries from it.
                Assert.True(types.Exists("USB2") && types["USB2"].Enabled);
                // The user's value wins over the shipped one; entries the earlier file lacks keep theirs.
                Assert.True(!types["Com"].Enabled && types["Bluetooth"].Enabled);
                // The upgraded entry must also be written to the newest user.config; (?i) makes
                // the match case-insensitive.
                Assert.Matches("(?i)<add Name=\"USB2\" Enabled=\"true\"", File.ReadAllText(UserFile));
            }
        }

        private static string UserFile
        {
            get
            {
                return Directory.GetFiles(ConfigManager.SettingsDirectory, "user.config", SearchOption.AllDirectories)
                    .OrderBy(file => Version.Parse(Path.GetFileName(Path.GetDirectoryName(file)))).Last();
            }
        }

        private static void Settings(AppDriver app, Action<ConfigForm> action)
        {
            // The action must be registered before the click that opens the dialog. Each action
            // has to close the form itself, with OK, Abort or Close.
            AppDriver.OnShown<ConfigForm>(action);
            app.Click("_btnConfig");
        }

        private static T Page<T>(ConfigForm form)
        {
            // Single throws if the form has no page of type T or more than one.
            return AppDriver.Field<List<IConfigPage>>(form, "_pages").OfType<T>().Single();
        }

        /// <summary>
        /// Clicks OK or Apply, answers the error box and keeps its text.
        /// </summary>
        private static void Refuse(ConfigForm form, string button, List<string> messages)
        {
            // The answer is set up before the click, because the box appears during the click. The
            // returned function is called afterwards to get the box's text.
            Func<string> text = AppDriver.AnswerMessageBox();
            AppDriver.Click(form, button);
            messages.Add(text());
        }
    }
}
