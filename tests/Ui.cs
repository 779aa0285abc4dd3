using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One UI thread for every form test: forms are made and driven on it, as the program does.
/// </summary>
static class Ui
{
    static Control invoker;

    static Ui()
    {
        // The thread must not touch Ui's statics before this constructor ends.
        var ready = new ManualResetEvent(false);
        Control made = null;
        var thread = new Thread(() =>
        {
            made = new Control();
            IntPtr handle = made.Handle;
            ready.Set();
            Application.Run();
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        ready.WaitOne();
        invoker = made;
    }

    public static T Run<T>(Func<T> f) { return (T)invoker.Invoke(f); }
    public static void Run(System.Action a) { invoker.Invoke(a); }

    /// <summary>For a click that opens a modal dialog: it runs on the UI thread without being waited for.</summary>
    public static void Post(System.Action a) { invoker.BeginInvoke(a); }

    public static bool WaitFor(Func<bool> condition, int ms = 15000)
    {
        for (int waited = 0; waited < ms; waited += 50)
        {
            if (Run(condition)) return true;
            Thread.Sleep(50);
        }
        return false;
    }

    public static T Field<T>(object owner, string name)
    {
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null) return (T)f.GetValue(owner);
        }
        throw new MissingFieldException(owner.GetType().Name, name);
    }

    /// <summary>The open form whose caption is text (a message box has an empty one), waited for.</summary>
    public static Form Form(string text)
    {
        Form found = null;
        WaitFor(() =>
        {
            foreach (Form f in Application.OpenForms) if (f.Text == text && f.Visible) found = f;
            return found != null;
        });
        Xunit.Assert.True(found != null, "no window \"" + text + "\"");
        return found;
    }

    /// <summary>Waits for a message box, answers it with its first button (OK) and returns its text.</summary>
    public static string AnswerMessageBox()
    {
        Form box = null;
        WaitFor(() =>
        {
            foreach (Form f in Application.OpenForms) if (f.GetType().Name == "MessageBoxForm" && f.Visible) box = f;
            return box != null;
        });
        Xunit.Assert.True(box != null, "no message box");
        string text = Run(() => Field<string>(box, "msgbox_text"));
        Run(() => Field<Button[]>(box, "buttons")[0].PerformClick());
        return text;
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true)[0];
    }
}
