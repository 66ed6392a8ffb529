/*
 * Routes text written through the TextWriter API into a WinForms TextBox. Each public Write or
 * WriteLine override passes its arguments to Control.Invoke with a delegate built in the
 * constructor, so a tb-prefixed handler does the work on the thread that owns the TextBox. Each
 * handler appends the text, trims the box to its newest 200 lines through checkBuffer, puts the
 * caret at the end and scrolls to it. Painting is suspended around each edit through the
 * FreezePainting counter, which sends WM_SETREDRAW to the control's window.
 */
namespace com.renrador.alvaDex {
	using System;
	using System.IO;
    using System.Windows.Forms;

	public class TextBoxWriter : StringWriter
	{
		/// <summary>
		/// Upper bound on the lines kept in the TextBox; checkBuffer drops the oldest lines beyond
		/// it after every append.
		/// </summary>
		const int maxLines=200;

		int newLineLength = Environment.NewLine.Length;
		/// <summary>
		/// The target control; every handler reads and rewrites its Text, and the public overrides
		/// reach it only through Invoke.
		/// </summary>
		TextBox tb;
        /// <summary>
        /// Platform invoke binding to the Win32 SendMessage in User32; FreezePainting calls it to
        /// turn the control's redraw flag off (wParam 0) and back on (wParam 1).
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32", EntryPoint = "SendMessage")]

        // SendMessage function is used to lock/unlock the control
        private static extern bool SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        // This is a windows message
        const int WM_SETREDRAW = 11;

		/// <summary>
		/// Runs after every append, so the box never keeps more than maxLines lines once a handler
		/// returns.
		/// </summary>
		private void checkBuffer()
		{			
			// first check if the number of lines exceed max lines			
			string[] theLines = tb.Lines;
			// Number of surplus lines. Zero or negative means the box is within the limit and Text
			// is left alone; 250 lines gives 50.
			int numLines = theLines.Length - maxLines;
			if(numLines > 0)
			{	
				// Keeps the entries from index numLines for maxLines entries, which are the newest
				// 200; for 250 lines that is indices 50 to 249. Rewriting Text moves the caret,
				// and the callers put it back at the end after this returns.
				tb.Text = String.Join(Environment.NewLine, theLines, numLines, maxLines);
			}
		}

        // This property is used to lock the control.
        // i.e., this property stop the control from being repainted
        public bool FreezePainting
        {
            // Reports frozen while at least one counted freeze request has not yet been released.
            get { return paintFrozen>0;}
            set
            {
                // A freeze is counted only when the window handle exists and the control is
                // visible. Otherwise paintFrozen is not incremented and no message is sent.
                if (value && tb.IsHandleCreated && tb.Visible)
                {
                    // Nested freezes only raise the counter; WM_SETREDRAW with wParam 0 is sent
                    // only on the step from 0 to 1, so redraw is turned off once however deep the
                    // nesting.
                    if (paintFrozen++ == 0)
                    {
                        SendMessage(tb.Handle, WM_SETREDRAW, 0, 0);
                    }
                }
                // Now is when you want to start accepting controls again
                if (!value)
                {
                    // Releasing with nothing outstanding does nothing, which keeps the counter
                    // from going negative when the matching freeze was skipped because the control
                    // was hidden or had no handle.
                    if (paintFrozen == 0)
                        return;
                    // Redraw comes back only when the last freeze is released. With two nested
                    // freezes the first false takes the counter to 1 and stops there, and the
                    // second takes it to 0 and sends the message.
                    if (--paintFrozen == 0)
                    {
                        SendMessage(tb.Handle, WM_SETREDRAW, 1, 0);
                        // Changes made while redraw was off were not painted, so the control and
                        // its child controls are invalidated to force a full repaint.
                        tb.Invalidate(true);
                    }
                }
            }
        }
        /// <summary>
        /// Nesting depth of counted freeze requests; the getter reads it and only the setter
        /// changes it.
        /// </summary>
        int paintFrozen;
		/// <summary>
		/// Builds one delegate per overload up front, each pointing at its tb-prefixed handler; the
		/// public overrides pass these stored instances to Invoke. WriteLine(long) has no cached
		/// delegate here and builds its own when needed.
		/// </summary>
		public TextBoxWriter(TextBox theTextBox) {
			tb = theTextBox;
			writeLineAction = new WriteLineAction(tbWriteLine);
			boolWriteLineAction = new BoolWriteLineAction(tbBoolWriteLine);
			charWriteLineAction = new CharWriteLineAction(tbCharWriteLine);
			charArrWriteLineAction = new CharArrWriteLineAction(tbCharArrWriteLine);
			decimalWriteLineAction = new DecimalWriteLineAction(tbDecimalWriteLine);
			doubleWriteLineAction = new DoubleWriteLineAction(tbDoubleWriteLine);
			intWriteLineAction = new IntWriteLineAction(tbIntWriteLine);
			objectWriteLineAction = new ObjectWriteLineAction(tbObjectWriteLine);
			floatWriteLineAction = new FloatWriteLineAction(tbFloatWriteLine);
			stringWriteLineAction = new StringWriteLineAction(tbStringWriteLine);
			uintWriteLineAction = new UintWriteLineAction(tbUintWriteLine);
			ulongWriteLineAction = new UlongWriteLineAction(tbUlongWriteLine);
			string1WriteLineAction = new String1WriteLineAction(tbString1WriteLine);
			string2WriteLineAction = new String2WriteLineAction(tbString2WriteLine);
			charArr1WriteLineAction = new CharArr1WriteLineAction(tbCharArr1WriteLine);
			string3WriteLineAction = new String3WriteLineAction(tbString3WriteLine);
			string4WriteLineAction = new String4WriteLineAction(tbString4WriteLine);
			boolWriteAction = new BoolWriteAction(tbBoolWrite);
			charWriteAction = new CharWriteAction(tbCharWrite);
			charArrWriteAction = new CharArrWriteAction(tbCharArrWrite);
			decimalWriteAction = new DecimalWriteAction(tbDecimalWrite);
			doubleWriteAction = new DoubleWriteAction(tbDoubleWrite);
			intWriteAction = new IntWriteAction(tbIntWrite);
			longWriteAction = new LongWriteAction(tbLongWrite);
			objectWriteAction = new ObjectWriteAction(tbObjectWrite);
			floatWriteAction = new FloatWriteAction(tbFloatWrite);
			stringWriteAction = new StringWriteAction(tbStringWrite);
			uintWriteAction = new UintWriteAction(tbUintWrite);
			ulongWriteAction = new UlongWriteAction(tbUlongWrite);
			string1WriteAction = new String1WriteAction(tbString1Write);
			string2WriteAction = new String2WriteAction(tbString2Write);
			charArr1WriteAction = new CharArr1WriteAction(tbCharArr1Write);
			string3WriteAction = new String3WriteAction(tbString3Write);
			string4WriteAction = new String4WriteAction(tbString4Write);
		}

		/// <summary>
		/// Control.Invoke runs the handler on the thread that owns the TextBox handle and blocks
		/// the caller until it returns. A caller's writes are therefore applied one at a time, in
		/// the order that caller makes them.
		/// </summary>
		WriteLineAction writeLineAction;
		public override void WriteLine() {
			tb.Invoke(writeLineAction);
		}
		/// <summary>
		/// Every handler uses this sequence: focus the box, suspend painting, append, trim, clear
		/// the selection and move the caret to the end, resume painting, then scroll to the caret
		/// and repaint.
		/// </summary>
		void tbWriteLine() {
			// Each write moves input focus to the TextBox.
			tb.Focus();
            FreezePainting = true;
			tb.Text = tb.Text + Environment.NewLine;
			checkBuffer();
			// SelectionLength is cleared before SelectionStart moves to TextLength, so the caret
			// ends as an empty selection at the very end, also after checkBuffer has rewritten
			// Text.
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            // Refresh invalidates and paints at once, so the new text shows even while further
            // Invoke calls keep the UI thread busy.
            tb.Refresh();
		}

		BoolWriteLineAction boolWriteLineAction;
		public override void WriteLine(bool b) {
			// The value is boxed into the argument array, which Invoke unpacks to match the
			// delegate's single bool parameter.
			tb.Invoke(boolWriteLineAction, new object[] { b });
        }
		void tbBoolWriteLine(bool b) {
			tb.Focus();
			FreezePainting = true;
			// Concatenation uses bool.ToString, so the box receives True or False followed by the
			// newline.
			tb.Text = tb.Text + b + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		CharWriteLineAction charWriteLineAction;
		public override void WriteLine(char b) {
			tb.Invoke(charWriteLineAction, new object[] { b });
            
		}
		void tbCharWriteLine(char b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		CharArrWriteLineAction charArrWriteLineAction;
		/// <summary>
		/// Unlike the string overloads, a char array goes through the per-character loop in its
		/// handler.
		/// </summary>
		public override void WriteLine(char[] b) {
			tb.Invoke(charArrWriteLineAction, new object[] { b });
        }
		/// <summary>
		/// Appends the array one character at a time and assigns Text again for each one; the
		/// newline follows after the loop. A null array throws when Length is read on the UI
		/// thread, and Invoke rethrows that exception to the caller.
		/// </summary>
		void tbCharArrWriteLine(char[] b) {
			tb.Focus();
			FreezePainting = true;
			for (int i = 0; i < b.Length; i++) {
				tb.Text = tb.Text + b[i];
			}
			tb.Text = tb.Text + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		DecimalWriteLineAction decimalWriteLineAction;
		public override void WriteLine(decimal b) {
			tb.Invoke(decimalWriteLineAction, new object[] { b });
		}
		void tbDecimalWriteLine(decimal b) {
			tb.Focus();
			FreezePainting = true;
			// Numbers are formatted by their ToString on the UI thread, under that thread's
			// current culture, which decides separators such as the decimal point.
			tb.Text = tb.Text + b + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		DoubleWriteLineAction doubleWriteLineAction;
		public override void WriteLine(double b) {
			tb.Invoke(doubleWriteLineAction, new object[] { b });
		}
		void tbDoubleWriteLine(double b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		IntWriteLineAction intWriteLineAction;
		public override void WriteLine(int b) {
			tb.Invoke(intWriteLineAction, new object[] { b });
		}
		void tbIntWriteLine(int b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}
		public override void WriteLine(long b) {
			// Unlike the other overloads, this one checks InvokeRequired itself. Off the UI thread
			// it wraps this same method in a new LongWriteAction, whose signature selects
			// WriteLine(long), and invokes it. On the UI thread that second call finds
			// InvokeRequired false and falls through to the body below.
			if (tb.InvokeRequired) { tb.Invoke(new LongWriteAction(WriteLine), new object[] { b }); return; }
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		ObjectWriteLineAction objectWriteLineAction;
		public override void WriteLine(object b) {
			tb.Invoke(objectWriteLineAction, new object[] { b });
		}
		void tbObjectWriteLine(object b) {
			tb.Focus();
			FreezePainting = true;
			// C# string concatenation treats a null b as an empty string, so a null object adds
			// only a newline.
			tb.Text = tb.Text + b + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		FloatWriteLineAction floatWriteLineAction;
		public override void WriteLine(float b) {
			tb.Invoke(floatWriteLineAction, new object[] { b });
		}
		void tbFloatWriteLine(float b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		StringWriteLineAction stringWriteLineAction;
		public override void WriteLine(string str) {

			tb.Invoke(stringWriteLineAction, new object[] { str });
		}
		void tbStringWriteLine(string str) {
			tb.Focus();
			FreezePainting = true;
		    // A null str is also concatenated as empty, giving just a line break.
		    tb.Text = tb.Text + str + Environment.NewLine;
 			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		UintWriteLineAction uintWriteLineAction;
		public override void WriteLine(uint b) {
			tb.Invoke(uintWriteLineAction, new object[] { b });
		}
		void tbUintWriteLine(uint b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		UlongWriteLineAction ulongWriteLineAction;
		public override void WriteLine(ulong b) {
			tb.Invoke(ulongWriteLineAction, new object[] { b });
		}
		void tbUlongWriteLine(ulong b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		String1WriteLineAction string1WriteLineAction;
		public override void WriteLine(string s, object o1) {
			tb.Invoke(string1WriteLineAction, new object[] { s,o1 });
		}
		void tbString1WriteLine(string s, object o1) {
			tb.Focus();
			FreezePainting = true;
			// String.Format fills {0} from o1, and a separate Text assignment then adds the
			// newline. For example, s "id={0}" with o1 7 appends id=7 and then
			// Environment.NewLine.
			tb.Text = tb.Text + String.Format(s,o1);
			tb.Text = tb.Text + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		String2WriteLineAction string2WriteLineAction;
		public override void WriteLine(string s, params object[] o) {
			// The params array travels as one element of Invoke's argument array, so the handler
			// receives it as o. For example, WriteLine("{0}-{1}", 1, 2) gives o = {1, 2} and
			// Invoke args {s, o}, and the box gets 1-2.
			tb.Invoke(string2WriteLineAction, new object[] { s,o });
		}
		void tbString2WriteLine(string s, params object[] o) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + String.Format(s,o);
			tb.Text = tb.Text + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		CharArr1WriteLineAction charArr1WriteLineAction;
		public override void WriteLine(char[] c, int start, int count) {
			tb.Invoke(charArr1WriteLineAction, new object[] { c, start, count });
		}
		/// <summary>
		/// Copies c[start] through c[start+count-1]; start 2 with count 3 copies indices 2, 3 and
		/// 4. A range past the array's end throws IndexOutOfRangeException on the UI thread after
		/// the earlier characters have already been appended.
		/// </summary>
		void tbCharArr1WriteLine(char[] c, int start, int count) {
			tb.Focus();
			FreezePainting = true;
			for (int i = start; i < start + count; i++) {
				tb.Text = tb.Text + c[i];
			}
			tb.Text = tb.Text + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		String3WriteLineAction string3WriteLineAction;
		public override void WriteLine(string s, object o1, object o2) {
			tb.Invoke(string3WriteLineAction, new object[] { s, o1, o2 });
		}
		void tbString3WriteLine(string s, object o1, object o2) {
			tb.Focus();
			FreezePainting = true;
			// Two-argument form; {0} comes from o1 and {1} from o2, and the newline is appended
			// afterwards.
			tb.Text = tb.Text + String.Format(s,o1,o2);
			tb.Text = tb.Text + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		String4WriteLineAction string4WriteLineAction;
		public override void WriteLine(string s, object o1, object o2, object o3) {
			tb.Invoke(string4WriteLineAction, new object[] { s,o1,o2,o3 });
		}
		void tbString4WriteLine(string s, object o1, object o2, object o3) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + String.Format(s,o1,o2,o3);
			tb.Text = tb.Text + Environment.NewLine;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		BoolWriteAction boolWriteAction;
		/// <summary>
		/// The Write overloads mirror WriteLine but append no Environment.NewLine, so consecutive
		/// Write calls build up a single line until a WriteLine ends it.
		/// </summary>
		public override void Write(bool b) {
			tb.Invoke(boolWriteAction, new object[] { b });
		}
		void tbBoolWrite(bool b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		CharWriteAction charWriteAction;
		public override void Write(char b) {
			tb.Invoke(charWriteAction, new object[] { b });
		}
		void tbCharWrite(char b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		CharArrWriteAction charArrWriteAction;
		public override void Write(char[] b) {
			tb.Invoke(charArrWriteAction, new object[] { b });
		}
		void tbCharArrWrite(char[] b) {
			tb.Focus();
			FreezePainting = true;
			// Same per-character loop as WriteLine(char[]) with no trailing newline; checkBuffer
			// runs once, after the whole array is in.
			for (int i = 0; i < b.Length; i++) {
				tb.Text = tb.Text + b[i];
			}
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		DecimalWriteAction decimalWriteAction;
		public override void Write(decimal b) {
			tb.Invoke(decimalWriteAction, new object[] { b });
		}
		void tbDecimalWrite(decimal b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		DoubleWriteAction doubleWriteAction;
		public override void Write(double b) {
			tb.Invoke(doubleWriteAction, new object[] { b });
		}
		void tbDoubleWrite(double b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		IntWriteAction intWriteAction;
		public override void Write(int b) {
			tb.Invoke(intWriteAction, new object[] { b });
		}
		void tbIntWrite(int b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		LongWriteAction longWriteAction;
		public override void Write(long b) {
			// Write(long) uses its cached delegate and goes through Invoke on every call, unlike
			// WriteLine(long), which checks InvokeRequired first.
			tb.Invoke(longWriteAction, new object[] { b });
		}
		void tbLongWrite(long b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		ObjectWriteAction objectWriteAction;
		public override void Write(object b) {
			tb.Invoke(objectWriteAction, new object[] { b });
		}
		void tbObjectWrite(object b) {
			tb.Focus();
			FreezePainting = true;
			// A null object concatenates as empty, so Text is reassigned unchanged but the trim,
			// caret and repaint steps still run.
			tb.Text = tb.Text + b;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		FloatWriteAction floatWriteAction;
		public override void Write(float b) {
			tb.Invoke(floatWriteAction, new object[] { b });
		}
		void tbFloatWrite(float b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		StringWriteAction stringWriteAction;
		public override void Write(string str) {
			tb.Invoke(stringWriteAction, new object[] { str });
		}
		void tbStringWrite(string str) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + str;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		UintWriteAction uintWriteAction;
		public override void Write(uint b) {
			tb.Invoke(uintWriteAction, new object[] { b });
		}
		void tbUintWrite(uint b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		UlongWriteAction ulongWriteAction;
		public override void Write(ulong b) {
			tb.Invoke(ulongWriteAction, new object[] { b });
		}
		void tbUlongWrite(ulong b) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + b;
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		String1WriteAction string1WriteAction;
		public override void Write(string s, object o1) {
			tb.Invoke(string1WriteAction, new object[] { s, o1 });
		}
		void tbString1Write(string s, object o1) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + String.Format(s,o1);
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		String2WriteAction string2WriteAction;
		public override void Write(string s, params object[] o) {
			// As in the WriteLine form, the params array is wrapped as a single Invoke argument so
			// its elements reach String.Format as the format arguments.
			tb.Invoke(string2WriteAction, new object[] { s,o });
		}
		void tbString2Write(string s, params object[] o) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + String.Format(s,o);
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		CharArr1WriteAction charArr1WriteAction;
		public override void Write(char[] c, int start, int count) {
			tb.Invoke(charArr1WriteAction, new object[] { c, start, count });
		}
		void tbCharArr1Write(char[] c, int start, int count) {
			tb.Focus();
			FreezePainting = true;
			// Appends count characters starting at start; a count of 0 appends nothing, but the
			// caret and repaint steps still run.
			for (int i = start; i < start + count; i++) {
				tb.Text = tb.Text + c[i];
			}
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		String3WriteAction string3WriteAction;
		public override void Write(string s, object o1, object o2) {
			tb.Invoke(string3WriteAction, new object[] { s, o1, o2 });
		}
		void tbString3Write(string s, object o1, object o2) {
			tb.Focus();
			FreezePainting = true;
			tb.Text = tb.Text + String.Format(s,o1,o2);
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		String4WriteAction string4WriteAction;
		public override void Write(string s, object o1, object o2, object o3) {
			tb.Invoke(string4WriteAction, new object[] { s,o1,o2,o3 });
		}
		void tbString4Write(string s, object o1, object o2, object o3) {
			tb.Focus();
			FreezePainting = true;
			// Three-argument form; o1, o2 and o3 fill {0}, {1} and {2} without a trailing newline.
			tb.Text = tb.Text + String.Format(s,o1,o2,o3);
			checkBuffer();
			tb.SelectionLength = 0;
			tb.SelectionStart = tb.TextLength;
			FreezePainting = false;
            tb.ScrollToCaret();
            tb.Refresh();
		}

		/// <summary>
		/// Private delegate types, one for each parameter list that Invoke has to call. Each
		/// matches one handler, so Invoke can unpack its argument array into that handler's
		/// parameters.
		/// </summary>
		delegate void WriteLineAction();
		delegate void BoolWriteLineAction(bool b);
		delegate void CharWriteLineAction(char c);
		delegate void CharArrWriteLineAction(char[] b);
		delegate void DecimalWriteLineAction(decimal b);
		delegate void DoubleWriteLineAction(double b);
		delegate void IntWriteLineAction(int b);
		delegate void ObjectWriteLineAction(object b);
		delegate void FloatWriteLineAction(float b);
		delegate void StringWriteLineAction(string str);
		delegate void UintWriteLineAction(uint b);
		delegate void UlongWriteLineAction(ulong b);
		delegate void String1WriteLineAction(string s, object o1);
		/// <summary>
		/// params on a delegate affects only direct calls; Invoke still delivers the array as the
		/// single second argument.
		/// </summary>
		delegate void String2WriteLineAction(string s, params object[] o);
		delegate void CharArr1WriteLineAction(char[] c, int start, int count);
		delegate void String3WriteLineAction(string s, object o1, object o2);
		delegate void String4WriteLineAction(string s, object o1, object o2, object o3);

		delegate void BoolWriteAction(bool b);
		delegate void CharWriteAction(char b);
		delegate void CharArrWriteAction(char[] b);
		delegate void DecimalWriteAction(decimal b);
		delegate void DoubleWriteAction(double b);
		delegate void IntWriteAction(int b);
		/// <summary>
		/// Besides Write(long), WriteLine(long) also uses this type to wrap itself when it is
		/// called off the UI thread.
		/// </summary>
		delegate void LongWriteAction(long b);
		delegate void ObjectWriteAction(object b);
		delegate void FloatWriteAction(float b);
		delegate void StringWriteAction(string str);
		delegate void UintWriteAction(uint b);
		delegate void UlongWriteAction(ulong b);
		delegate void String1WriteAction(string s, object o1);
		delegate void String2WriteAction(string s, params object[] o);
		delegate void CharArr1WriteAction(char[] c, int start, int count);
		delegate void String3WriteAction(string s, object o1, object o2);
		delegate void String4WriteAction(string s, object o1, object o2, object o3);
    }
}
