using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace LabelTools.Tests
{
    /// <summary>Reaches a form's own controls and handlers, as its designer code wires them.</summary>
    class FormDriver
    {
        readonly Form _form;

        /// <summary>
        /// The settings in App.config are relative to the test folder; the forms join them to
        /// backslash paths, which Mono maps only on absolute paths, so they are made absolute once.
        /// </summary>
        static FormDriver()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            foreach (KeyValueConfigurationElement setting in config.AppSettings.Settings)
                setting.Value = Path.GetFullPath(setting.Value);
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        public FormDriver(Form form)
        {
            _form = form;
            // The label creators end the process when they are disposed, also from the finalizer.
            GC.SuppressFinalize(form);
            // A list view answers SelectedItems only once its window exists.
            form.Show();
        }

        public T Control<T>(string name) where T : class
            => (T)_form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(_form);

        public void Handle(string handler)
            => _form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(_form, new object[] { _form, EventArgs.Empty });

        public void Pick(string comboOrList, string text, string handler)
        {
            object control = Control<object>(comboOrList);
            if (control is ComboBox combo)
                combo.SelectedItem = text;
            else
                ((ListBox)control).SelectedItem = text;
            if (handler != null)
                Handle(handler);
        }
    }
}
