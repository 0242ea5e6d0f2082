using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace mpoView.Tests
{
	/// <summary>
	/// Runs test bodies on one STA thread, as WinForms wants, and reaches the program's private
	/// handlers and controls by reflection, as the designer wired them.
	/// </summary>
	static class Ui
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

		static Ui()
		{
			Thread thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
		}

		public static void Run(Action body)
		{
			Exception error = null;
			ManualResetEventSlim done = new ManualResetEventSlim();
			work.Add(() => { try { body(); } catch (Exception e) { error = e; } finally { done.Set(); } });
			if (!done.Wait(120000)) throw new TimeoutException("UI thread");
			if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
		}

		/// <summary>Shows a main window (first start, unless the saved settings are kept), hands it to body, and closes it as the user would.</summary>
		public static void WithForm(Action<FormPhotoView> body, bool keepSettings = false)
		{
			if (!keepSettings) Properties.Settings.Default.Reset();
			Run(() =>
			{
				FormPhotoView form = new FormPhotoView();
				try
				{
					form.Show();
					Pump(300);
					body(form);
				}
				finally
				{
					form.Close();
					Pump(100);
				}
			});
		}

		public static void Pump(int ms)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (sw.ElapsedMilliseconds < ms) { Application.DoEvents(); Thread.Sleep(5); }
		}

		public static void WaitFor(Func<bool> condition, int ms = 20000)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!condition())
			{
				if (sw.ElapsedMilliseconds > ms) throw new TimeoutException();
				Application.DoEvents(); Thread.Sleep(5);
			}
		}

		/// <summary>Drops one file on the window and waits until it is loaded and redrawn.</summary>
		public static void Open(FormPhotoView form, string path)
		{
			DataObject data = new DataObject(DataFormats.FileDrop, new[] { path });
			Call(form, "FormPhotoView_DragDrop", form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
			MPObox box = Get<MPObox>(form, "mpoBox");
			WaitFor(() => box.IsDrawable);
			Pump(400);
		}

		/// <summary>Arms a timer that hands each next modal window (message box, dialog) to the next answer.</summary>
		public static void OnDialog(params Action<Form>[] answers)
		{
			int next = 0;
			System.Collections.Generic.HashSet<Form> seen = new System.Collections.Generic.HashSet<Form>();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms)
				{
					if (!f.Modal || !f.Visible || !seen.Add(f)) continue;
					if (++next == answers.Length) { timer.Stop(); timer.Dispose(); }
					answers[next - 1](f);
					return;
				}
			};
			timer.Start();
		}

		/// <summary>Types a file name into Mono's file dialog and presses its Save button.</summary>
		public static void SaveAs(Form dialog, string path)
		{
			foreach (Control c in dialog.Controls)
			{
				if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown) c.Text = path;
			}
			foreach (Control c in dialog.Controls)
			{
				if (c is Button && c.Text == "Save") ((Button)c).PerformClick();
			}
		}

		/// <summary>The text a Mono message box shows.</summary>
		public static string MessageOf(Form box)
		{
			return (string)box.GetType().GetField("msgbox_text", All).GetValue(box);
		}

		public static T Get<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, All).GetValue(o);
		}

		public static object Call(object o, string name, params object[] args)
		{
			try
			{
				return o.GetType().GetMethod(name, All).Invoke(o, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		public static void Click(object o, string item)
		{
			Get<ToolStripItem>(o, item).PerformClick();
		}

		public static Bitmap Picture(FormPhotoView form)
		{
			return (Bitmap)Get<PictureBox>(Get<MPObox>(form, "mpoBox"), "picImage").Image;
		}

		public static bool IsRed(Color c) { return c.R > 180 && c.B < 80; }
		public static bool IsBlue(Color c) { return c.B > 180 && c.R < 80; }

		public static void Key(FormPhotoView form, Keys key)
		{
			Call(form, "FormPhotoView_KeyDown", form, new KeyEventArgs(key));
		}
	}
}
