/*
 * Makes chosen GTK labels blink by hiding their colons about once a second. Blink keeps a registry
 * of one BlinkControl per label and creates entries on demand in SetBlink and SetText. The first
 * activation starts a background loop that, under the shared lock, hands DoBlink to the UI thread
 * to toggle every registered label. Each BlinkControl switches between the real text and a copy
 * with colons turned into spaces, and it keeps the real text in _saveText while the copy is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using NLog;


namespace SM
{
	public class BlinkControl
	{
		public Gtk.Label Control { get; set; }
		public bool Active { get; set; }
		/// <summary>
		/// Non-empty only while the label shows the blanked copy, and then it holds the real text
		/// to put back.
		/// </summary>
		public string _saveText;

		public BlinkControl(Gtk.Label control)
		{
			this.Control = control;
			this.Active = true;
		}

		private void Restore()
		{
			if (String.IsNullOrEmpty(_saveText))
				return;

			Control.LabelProp = _saveText;
			_saveText = null;
		}

		private void Replace()
		{
			if (!String.IsNullOrEmpty(_saveText))
				return;

			_saveText = Control.LabelProp;
			// For example "1:05" is shown as "1 05".
			Control.LabelProp = Control.LabelProp.Replace(":", " ");
		}

		private void Invert()
		{
			if (String.IsNullOrEmpty(_saveText))
				Replace();
			else
				Restore();
		}

		public void Blink()
		{
			// An inactive label gets its real text back on the next tick and then stays unchanged.
			if (!Active)
				Restore();
			else
				Invert();
		}

		public void SetText(string s)
		{
			// While the label is blanked, the new text becomes the saved copy and is also shown as
			// it is, so the next tick's Restore leaves the label unchanged.
			if (!String.IsNullOrEmpty(_saveText))
				_saveText = s;
			Control.LabelProp = s;
		}
	}

	public static class Blink
	{
		private static readonly NLog.Logger Log = NLog.LogManager.GetCurrentClassLogger();
		private static object syncRoot = new Object();
		private static List<BlinkControl> controls = new List<BlinkControl>();
		static AutoResetEvent _waitHandle;

		public static BlinkControl Add(Gtk.Label control)
		{
			lock (syncRoot)
			{
				var bc = Find(control);
				if (bc == null)
				{
					bc = new BlinkControl(control);
					controls.Add(bc);
				}
				return bc;
			}
		}

		public static BlinkControl Find(Gtk.Label control)
		{
			lock (syncRoot)
			{
				// Add inserts only after Find misses, so each label is listed at most once and
				// SingleOrDefault meets no duplicates.
				return controls.SingleOrDefault(x => x.Control == control);
			}
		}

		public static void SetBlink(Gtk.Label control, bool active)
		{
			lock (syncRoot)
			{
				if (active)
					Start();
			
				var x = Find(control);
				if (x == null)
					x = Add(control);
				x.Active = active;
			}
		}

		public static void SetText(Gtk.Label control, string s)
		{
			lock (syncRoot)
			{
				var x = Find(control);
				if (x == null)
					x = Add(control);
				x.SetText(s);
			}
		}

		private static void Start()
		{
			// Start is only called while syncRoot is held, so two callers cannot both start a
			// loop.
			if (_waitHandle == null)
			{
				_waitHandle = new AutoResetEvent(false);
				Task.Factory.StartNew(ProcessQueueLoop);
			}
		}

		private static void DoBlink()
		{
			controls.ForEach(x => x.Blink());
		}

		private static void ProcessQueueLoop()
		{
			Log.Trace("Started blink queue processing");

			while (true)
			{
				try
				{
					lock (syncRoot)
					{
						if (controls.Any())
							UIThreadTool.InvokeOnUIThread(DoBlink);
					}
				}
				catch (Exception exc)
				{
					Log.ErrorException("Blink.ProcessQueueLoop error", exc);
				}

				if (_waitHandle.WaitOne(1000))
					Log.Trace("Received a signal to Blink.ProcessQueueLoop");
			}
		}
	}
}
