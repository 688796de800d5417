using System;
using System.Reflection;
using System.Windows.Forms;

namespace LabelTools.Tests
{
    /// <summary>Reaches a form's own controls and handlers, as its designer code wires them.</summary>
    class FormDriver
    {
        readonly Form _form;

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

        public void Handle(string handler, EventArgs e = null)
            => _form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(_form, new object[] { _form, e ?? EventArgs.Empty });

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
