/*
 * Finds misspelled words in a rich-text editor and draws wavy underlines for them on a separate
 * canvas laid over the editor. A full pass runs on a background thread on request. When automatic
 * checking is on, editor events queue the edited ranges, and a second background thread drains
 * that queue and rechecks the words it covers. Both threads read text positions through the
 * editor's dispatcher and add found words to one shared segment list under a lock. Redraws happen
 * either at once or through a 200 ms timer. The public methods ignore, replace or add a selected
 * word to the dictionary, then redraw.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Common.CheckSpelling
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Media;
	using System.Windows.Shapes;
	using Infrastructure.DependencyInjection;
	using Platform.Commons.Logging;
	using Console = System.Console;
    using Torravan.Desktop.Modules.Windows.Views.Common.Editor;
	using System.Windows.Threading;
    using System.Threading;

    /// <summary>
    /// Holds the list of misspelled segments, the queue of pending edits, and the two worker
    /// threads. The list and the queue are shared between the UI thread and those threads.
    /// </summary>
    public class SpellCheckerForRichTextBox : ISpellCheckerForControlBase
	{
		#region Fields

		/// <summary>
		/// Gates the Console trace output found throughout the class.
		/// </summary>
		private readonly bool debug = false;
		private bool autoSpellChecking = false;

		private readonly EditorBox richWebEditor;
		private readonly Canvas overlay;
		private readonly VisualBrush penBrush;
		private readonly ICheckSpellingManager checkSpellingManager;
		private bool isDisposed = false;

		private DispatcherTimer dispatcherTimer = null;

		/// <summary>
		/// Lower-cased words chosen with IgnoreAll. Both checking passes skip these words.
		/// </summary>
		private List<string> listOfWordsToIgnoreAll;

		/// <summary>
		/// Extra characters that IsWordDivider treats as word boundaries, on top of the Char
		/// category tests.
		/// </summary>
		private static char[] punctuation = new char[] { '\r', '\n', '\u0E2F', '\u0E46', '\u0E4F', '\u0E5A', '\u0E5B' };

        /// <summary>
        /// Limit on the number of stored misspelled segments. Both passes stop looking for new
        /// words once this is reached.
        /// </summary>
        private const int maxMisspellWordCount = 200;

        /// <summary>
        /// Pause after each checked word, so the background passes do not flood the UI dispatcher
        /// with Invoke calls.
        /// </summary>
        private readonly TimeSpan waitingTimeBetweenWordChecking = TimeSpan.FromMilliseconds(20);

		#endregion

		#region Constructors

		/// <summary>
		/// Wires the editor events only at run time and only when the editor is an EditorBox. In
		/// the designer, or for any other control, the overlay, the manager and the brush stay null
		/// and no handlers are attached.
		/// </summary>
		public SpellCheckerForRichTextBox(DependencyObject editor, Canvas overlay)
		{
			// Reads the default value of the design-mode property from its metadata. This tells
			// whether the code is running inside a designer.
			var designMetadata = DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject));
			listOfWordsToIgnoreAll = new List<string>();

			richWebEditor = editor as EditorBox;

			if (!(bool)designMetadata.DefaultValue && richWebEditor != null)
			{
				this.overlay = overlay;
				checkSpellingManager = ContainerAccessPoint.Container.Resolve<ICheckSpellingManager>();

				// The wavy VisualBrush comes from the editor's resources. UnderlineWord uses it as
				// the stroke of every underline line.
				penBrush = richWebEditor.FindResource("WavyBrush") as VisualBrush;

				richWebEditor.TextChanged += richWebEditor_TextChanged;
				richWebEditor.SelectionChanged += richWebEditor_SelectionChanged;
				richWebEditor.ScrollChanged += richWebEditor_ScrollChanged;
				richWebEditor.LostFocus += richWebEditor_LostFocus;
			}
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Sets isDisposed first, so a timer tick that is already queued returns without drawing.
		/// Then it unhooks the editor and timer handlers and aborts the automatic-check thread. It
		/// leaves threadManualSpellCheck as it is.
		/// </summary>
		public void Dispose()
		{
			isDisposed = true;

			if (listOfWordsToIgnoreAll != null)
			{
				listOfWordsToIgnoreAll.Clear();
			}

			if (richWebEditor != null)
			{
				richWebEditor.TextChanged -= richWebEditor_TextChanged;
				richWebEditor.SelectionChanged -= richWebEditor_SelectionChanged;
				richWebEditor.ScrollChanged -= richWebEditor_ScrollChanged;
				richWebEditor.LostFocus -= richWebEditor_LostFocus;
			}

			if (dispatcherTimer != null)
			{
				dispatcherTimer.Tick -= dispatcherTimer_Tick;
			}

			if (threadAutoSpellCheck != null)
			{
				threadAutoSpellCheck.Abort();
				threadAutoSpellCheck = null;
			}
			autoSpellChecking = false;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Every misspelled word found so far, in the order it was found. The worker threads write
		/// to it and the UI reads it, so every access goes through onTheFlyChangesSyncRoot.
		/// </summary>
		private List<RichTextBoxMisspellWordSegment> misspellWordSegments = new List<RichTextBoxMisspellWordSegment>();
		/// <summary>
		/// Cursor used by NextWord. -1 means "before the first segment", so the first NextWord call
		/// selects index 0. Clear resets it.
		/// </summary>
		private int currentIndex = -1;

		/// <summary>
		/// FIFO queue of edited ranges waiting for AutoSpellCheckSynchrone. It is created by
		/// StartAutoSpellCheck and stays null until then, so the event handlers check for null
		/// before adding.
		/// </summary>
		private List<OnTheFlyChange> onTheFlyChanges;

		/// <summary>
		/// The one lock guarding both misspellWordSegments and onTheFlyChanges.
		/// </summary>
		private object onTheFlyChangesSyncRoot = new object();

		private Thread threadAutoSpellCheck;

		/// <summary>
		/// The edit in progress since the last word boundary. It is queued only when the user moves
		/// away from it, loses focus, or CheckLastChange runs.
		/// </summary>
		private OnTheFlyChange currChange = null;

		/// <summary>
		/// Set by TextChanged so that the SelectionChanged event which follows a text change does
		/// not queue the change too early.
		/// </summary>
		private bool isSelectedAfterChange = false;

		/// <summary>
		/// Forces the next word the worker thread looks at to be checked, even when the caret sits
		/// inside it. The worker clears it after each word lookup.
		/// </summary>
		private bool checkWord = false;

		/// <summary>
		/// One queued edit. Start and end pointers limit the range the worker rescans. Offset and
		/// the two lengths are the symbol counts from the editor's TextChange and are used to merge
		/// adjacent insertions.
		/// </summary>
		private class OnTheFlyChange
		{
			public TextPointer ChangeStartPosition
			{
				get;
				set;
			}

			public TextPointer ChangeEndPosition
			{
				get;
				set;
			}

			public int Offset
			{
				get;
				set;
			}

			public int AddedLength
			{
				get;
				set;
			}

			public int RemovedLength
			{
				get;
				set;
			}
		}

		/// <summary>
		/// A misspelled word tied to its live TextRange. The range stays valid as the document
		/// changes, which lets overlay drawing and replacement find it again.
		/// </summary>
		public class RichTextBoxMisspellWordSegment : MisspellWordSegment
		{
			public TextRange TextRange
			{
				get;
				set;
			}

			public override void Dispose()
			{
				base.Dispose();
			}
		}
		#endregion

		#region Support of Screen Selector

		/// <summary>
		/// Shorthand for the delayed or immediate redraw that clears the overlay first and redraws
		/// every segment.
		/// </summary>
		internal void DisplayMisspellWordOnOverlay(bool displayRightNow)
		{
            DisplayMisspellWordOnOverlay(displayRightNow, true, false);
        }

        /// <summary>
        /// Tolerance in device-independent pixels when comparing line bottoms of a wrapped word. It
        /// keeps rounding differences from adding an extra line.
        /// </summary>
        double epsilon = 0.2;

        /// <summary>
        /// displayRightNow draws at once. Otherwise the 200 ms timer is enabled, draws once on its
        /// next tick and disables itself. cleanUp only matters on the delayed path, where it
        /// empties the overlay right away. underlineOnlyLastWord draws just the last segment
        /// without clearing, which the worker uses after each new find.
        /// </summary>
        internal void DisplayMisspellWordOnOverlay(bool displayRightNow, bool cleanUp, bool underlineOnlyLastWord)
        {
			if (debug)
			{
				Console.WriteLine("DisplayMisspellWordOnOverlay({0})", displayRightNow);
			}

			// The worker threads call this method. Invoke runs it again synchronously on the UI
			// thread with the same three arguments, because the canvas and text pointers can only
			// be touched there.
			if (!richWebEditor.Dispatcher.CheckAccess())
			{
                richWebEditor.Dispatcher.Invoke(new Action<bool, bool, bool>(DisplayMisspellWordOnOverlay), displayRightNow, cleanUp, underlineOnlyLastWord);
				return;
			}

			// An immediate full redraw cancels a pending timer redraw, because the timer would
			// only repeat the same drawing.
			if (displayRightNow)
			{
				InternalDisplayMisspellWordOnOverlay(underlineOnlyLastWord);

                if ((dispatcherTimer != null) && !underlineOnlyLastWord)
				{
					dispatcherTimer.IsEnabled = false;
				}
			}
			else
			{
				if (dispatcherTimer == null)
				{
					dispatcherTimer = new DispatcherTimer();
					dispatcherTimer.Tick += dispatcherTimer_Tick;
					dispatcherTimer.Interval = TimeSpan.FromMilliseconds(200);
				}

				dispatcherTimer.IsEnabled = true;
				// On the delayed path the old underlines are removed now, so they do not sit at
				// stale positions while the text scrolls or changes.
				if (cleanUp)
				{
                    InternalClearMisspellWordOnOverlay();
                }
			}
		}

		private void dispatcherTimer_Tick(object sender, EventArgs e)
		{
			if (debug)
			{
				Console.WriteLine("dispatcherTimer_Tick");
			}

			// The timer is one-shot: it is disabled before drawing, and only a new
			// DisplayMisspellWordOnOverlay call enables it again.
			dispatcherTimer.IsEnabled = false;

			if (isDisposed)
			{
				return;
			}

			InternalDisplayMisspellWordOnOverlay(false);
		}

        /// <summary>
        /// Draws underlines only while automatic checking is on or an edit or manual pass has set
        /// IsChangingText. Otherwise the overlay is left as it is. Any exception while measuring
        /// positions ends the drawing silently, so the overlay may be only partly drawn.
        /// </summary>
        private void InternalDisplayMisspellWordOnOverlay(bool underlineOnlyLastWord)
		{
			if (debug)
			{
				Console.WriteLine("InternalDisplayMisspellWordOnOverlay");
			}

            if (autoSpellChecking || IsChangingText)
            {
                if (!underlineOnlyLastWord)
                {
                    InternalClearMisspellWordOnOverlay();
                }
                // The snapshot comes from List<RichTextBoxMisspellWordSegment>.ToArray, so its
                // runtime type is the derived array type. That is why this `as` cast gives a
                // usable array and not null.
                var misspellWordSegmentsCurrent = GetMisspellWordSegments() as RichTextBoxMisspellWordSegment[];
                if (misspellWordSegmentsCurrent.Length > 0)
                {
                    try
                    {
                        // With no fixed page width the text wraps to the viewport. With a fixed
                        // width, a line can run past the right edge, so single-line underlines are
                        // clipped below.
                        bool isDocumentPageWidthNaN = true;
                        if (richWebEditor.Document != null)
                        {
                            if (!double.IsNaN(richWebEditor.Document.PageWidth))
                            {
                                isDocumentPageWidthNaN = false;
                            }
                        }

                        // The visible text is taken as the range between the positions nearest the
                        // top-left and bottom-right corners of the viewport.
                        TextPointer startTextPointer = richWebEditor.GetPositionFromPoint(new Point(0, 0), true);
                        TextPointer endTextPointer = richWebEditor.GetPositionFromPoint(new Point(richWebEditor.ViewportWidth, richWebEditor.ViewportHeight), true);
                        TextRange viewportTextRange = new TextRange(startTextPointer, endTextPointer);

                        for (int i = 0; i < misspellWordSegmentsCurrent.Length; i++)
                        {
                            if (underlineOnlyLastWord && i < misspellWordSegmentsCurrent.Length - 1)
                            {
                                continue;
                            }

                            var misspellWordSegments = misspellWordSegmentsCurrent[i];
                            // A word is drawn when either end lies in the visible range, so a word
                            // cut off at the top or bottom edge still gets an underline.
                            if (viewportTextRange.Contains(misspellWordSegments.TextRange.Start) ||
                                viewportTextRange.Contains(misspellWordSegments.TextRange.End))
                            {
                                var newLineStartRect = misspellWordSegments.TextRange.Start.GetCharacterRect(LogicalDirection.Forward);
                                var newLineEndRect = misspellWordSegments.TextRange.End.GetCharacterRect(LogicalDirection.Backward);

                                // A start rectangle that ends higher than the end rectangle means
                                // the word wraps across lines. Each line then gets its own
                                // underline.
                                if (newLineStartRect.Bottom < newLineEndRect.Bottom)
                                {
                                    var lastNewLineStartRect = newLineStartRect;
                                    var lastNewLineEndRect = lastNewLineStartRect;
                                    lastNewLineEndRect.X = richWebEditor.ViewportWidth;

                                    int index = 0;
                                    bool needBreak = false;
                                    // Each pass underlines one full line from its first character
                                    // to the viewport width, then moves to the next line start
                                    // after the word's start. Example: a word over three lines
                                    // draws two full-width lines here and the third line after the
                                    // loop.
                                    while ((lastNewLineEndRect.Bottom + epsilon) < newLineEndRect.Bottom)
                                    {
                                        // When there is no further line start, or it lies past the
                                        // word's end, the layout disagrees with the rectangles. In
                                        // that case one underline from start to end is drawn and
                                        // the loop stops.
                                        var lineStartPosition = misspellWordSegments.TextRange.Start.GetLineStartPosition(++index);
                                        if (lineStartPosition == null ||
                                            lineStartPosition.CompareTo(misspellWordSegments.TextRange.End) > 0)
                                        {
                                            UnderlineWord(ref newLineStartRect, ref newLineEndRect);
                                            needBreak = true;
                                            break;
                                        }

                                        UnderlineWord(ref lastNewLineStartRect, ref lastNewLineEndRect);

                                        lastNewLineStartRect = lineStartPosition.GetCharacterRect(LogicalDirection.Forward);
                                        lastNewLineEndRect = lastNewLineStartRect;
                                        lastNewLineEndRect.X = richWebEditor.ViewportWidth;
                                    }
                                    // The last wrapped line runs from its line start only up to
                                    // the word's real end rectangle.
                                    if (!needBreak)
                                    {
                                        lastNewLineEndRect = newLineEndRect;
                                        UnderlineWord(ref lastNewLineStartRect, ref lastNewLineEndRect);
                                    }
                                }
                                else
                                {
                                    // With a fixed page width, a word starting beyond the viewport
                                    // is skipped. A word crossing the right edge is cut to end at
                                    // the edge. Example: viewport width 500, word Left 480, Right
                                    // 530 gives a rectangle width of 20.
                                    if (!isDocumentPageWidthNaN)
                                    {
                                        if (newLineEndRect.Left < richWebEditor.ViewportWidth)
                                        {
                                            if (newLineEndRect.Right > richWebEditor.ViewportWidth)
                                            {
                                                newLineEndRect
                                                    = new Rect(newLineEndRect.Left, newLineEndRect.Top, richWebEditor.ViewportWidth - newLineEndRect.Left, newLineEndRect.Height);
                                            }

                                            UnderlineWord(ref newLineStartRect, ref newLineEndRect);
                                        }
                                    }
                                    else
                                    {
                                        UnderlineWord(ref newLineStartRect, ref newLineEndRect);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    { }
                }
            }
		}

		private void InternalClearMisspellWordOnOverlay()
		{
            if (overlay.Children.Count > 0)
            {
                overlay.Children.Clear();
            }
		}

        private double lineOffset = 0;
        private bool firstInit = true;

		/// <summary>
		/// Adds one horizontal Line to the canvas. X1, Y1 and Y2 keep their default of 0, so only
		/// X2 sets the length, measured from the start rectangle's left edge.
		/// </summary>
		private void UnderlineWord(ref Rect newLineStartRect, ref Rect newLineEndRect)
		{
			var line = new Line();
			Canvas.SetLeft(line, newLineStartRect.Left);
            // The editor's underline offset is read once, on the first call, and cached. If
            // reading it fails, the offset stays 0.
            if (firstInit)
            {
                try
                {
                    lineOffset = (double)richWebEditor.GetValue(Torravan.Desktop.Modules.Windows.Views.Common.Editor.Editor.MisspelledUnderlineOffsetProperty);
                }
                catch
                {
                    lineOffset = 0;
                }

                firstInit = false;
            }
            
            Canvas.SetTop(line, newLineStartRect.Bottom - 2 - lineOffset);
			// Example: start Left 40 and end Right 95 give X2 = 55, so the line spans exactly the
			// word's width.
			line.X2 = newLineEndRect.Right - newLineStartRect.Left;
			line.Stroke = penBrush;
			line.StrokeThickness = 15;

			overlay.Children.Add(line);
		}

		/// <summary>
		/// Underlines are stored in canvas coordinates, so scrolling needs a redraw. The delayed
		/// form groups a burst of scroll events into a single redraw.
		/// </summary>
		private void richWebEditor_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			if (autoSpellChecking || IsChangingText)
			{
				DisplayMisspellWordOnOverlay(false);
			}
		}

		#endregion

		#region Manual Spell Check

		/// <summary>
		/// Any running manual pass is aborted first, so only one pass writes segments at a time.
		/// The new pass runs at low priority in the background.
		/// </summary>
		public void StartManualSpellCheck()
		{
			StopManualSpellCheck();

			threadManualSpellCheck = new Thread(ManualSpellCheck);
			threadManualSpellCheck.IsBackground = true;
			threadManualSpellCheck.Priority = ThreadPriority.BelowNormal;
			threadManualSpellCheck.Start();
		}

		public void StopManualSpellCheck()
		{
			if (threadManualSpellCheck != null)
			{
				threadManualSpellCheck.Abort();
				threadManualSpellCheck = null;
			}
		}

		private Thread threadManualSpellCheck;

		/// <summary>
		/// Walks the whole document from the start, one word at a time. Each word lookup and
		/// cleanup is marshalled to the UI thread, and the spelling engine runs on this thread.
		/// Every misspelled word is stored and drawn at once.
		/// </summary>
		private void ManualSpellCheck()
		{
			Clear();
			// Clear has just set IsChangingText back to false. Setting it true here lets
			// InternalDisplayMisspellWordOnOverlay draw while a manual pass runs without automatic
			// checking.
			IsChangingText = true;

			var start = richWebEditor.Document.ContentStart;
			int wordCount = 0;
			TextRange range;
			do
			{
				// GetNextWordRange returns null when no further word is found. That null ends the
				// loop through its condition.
				range = richWebEditor.Dispatcher.Invoke(new Func<TextPointer, TextRange>(GetNextWordRange), start) as TextRange;
				if (range != null)
				{
					start = range.End;

					var wordToCheck = richWebEditor.Dispatcher.Invoke(new Func<TextRange, string>(CleanWordToCheck), range) as string;
					if (!string.IsNullOrEmpty(wordToCheck))
					{
                        // Ignored words are compared in lower case. The `continue` jumps to the
                        // loop condition, so it also skips the 20 ms pause for that word.
                        if (listOfWordsToIgnoreAll != null && listOfWordsToIgnoreAll.Contains(wordToCheck.ToLower()))
                        {
                            continue;
                        }

						// The engine returns true for a correctly spelled word. A false result is
						// what adds a segment here.
						bool isWordMisspelled = checkSpellingManager.SpellCheckerEngine.Spell(wordToCheck);
						if (!isWordMisspelled)
						{
							wordCount++;
							try
							{
								var misspellWordSegment =
									new RichTextBoxMisspellWordSegment()
									{
										TextRange = range,
										MisspellWord = wordToCheck.ToLowerInvariant()
									};

								lock (onTheFlyChangesSyncRoot)
								{
									misspellWordSegments.Add(misspellWordSegment);
								}

								DisplayMisspellWordOnOverlay(true);

								if (debug)
								{
									Console.WriteLine(wordToCheck + " ***");
								}
							}
							catch { }
						}
						else if (debug)
						{
							Console.WriteLine(wordToCheck);
						}
					}
				}
                // The loop ends when no word is left or when 200 misspelled words have been found.
                Thread.Sleep(waitingTimeBetweenWordChecking);
			} while (start != null &&
					 range != null && wordCount < maxMisspellWordCount);

			IsChangingText = false;
		}

		#endregion

		#region On-the-fly Spell Check

		/// <summary>
		/// Turns each TextChange into a queued range, or updates currChange. Any exception is
		/// logged so editing continues. The trailing delayed redraw keeps the underlines aligned
		/// with the moved text.
		/// </summary>
		private void richWebEditor_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				if (autoSpellChecking == true)
				{
					if (e.Changes.Count > 0)
					{
						foreach (var change in e.Changes)
						{
							if (debug)
							{
								Console.WriteLine(string.Format("Offset: {0}, AddedLength: {1}, RemovedLength: {2}", change.Offset, change.AddedLength, change.RemovedLength));
							}

							// An edit counts as finishing a word when the inserted text contains a
							// divider. Deletions never set this flag here.
							bool isWordDivider = false;
							var changeStartPosition = richWebEditor.Document.ContentStart.GetPositionAtOffset(change.Offset);

							TextPointer changeEndPosition = null;
							// Offsets are symbol offsets from ContentStart. If either position
							// cannot be resolved, this change is skipped entirely.
							if (change.AddedLength > 0)
							{
								changeEndPosition = richWebEditor.Document.ContentStart.GetPositionAtOffset(change.Offset + change.AddedLength);

                                if (changeStartPosition == null || changeEndPosition == null)
                                {
                                    continue;
                                }

								TextRange addedRange = new TextRange(changeStartPosition, changeEndPosition);
								if (!addedRange.IsEmpty)
								{
									var text = addedRange.Text;
									for (int j = 0; j < text.Length; j++)
									{
										char ch = text[j];

										if (IsWordDivider(ch))
										{
											isWordDivider = true;
											break;
										}
									}
								}

								if (debug)
								{
									Console.WriteLine(string.Format("\tText: '{0}'", addedRange.Text));
								}
							}

							// While no boundary is typed, currChange just tracks the newest edit.
							// The word is still being typed and is queued later by selection,
							// focus or CheckLastChange.
							if (currChange == null)
							{
								currChange = new OnTheFlyChange();
							}

							if (!isWordDivider)
							{
								currChange.ChangeStartPosition = changeStartPosition;
								currChange.ChangeEndPosition = changeEndPosition;
								currChange.Offset = change.Offset;
								currChange.AddedLength = change.AddedLength;
								currChange.RemovedLength = change.RemovedLength;
							}
							else
							{
								// After a divider, currChange collapses to the position after the
								// insert. AddedLength 1 keeps it non-empty, so LostFocus and
								// CheckLastChange still queue it.
								currChange.ChangeStartPosition = changeEndPosition;
								currChange.ChangeEndPosition = changeEndPosition;
								currChange.Offset = 0;
								currChange.AddedLength = 1;
								currChange.RemovedLength = 0;
							}

							lock (onTheFlyChangesSyncRoot)
							{
								// An edit inside an already underlined word is queued at once, so
								// the worker removes or rechecks that underline without waiting
								// for a boundary.
								if (GetWordSegment(changeStartPosition) != null)
								{
									isWordDivider = true;
								}

								if (isWordDivider)
								{
									if (onTheFlyChanges != null)
									{
										bool addCurrChange = false;

										// A pure insertion that directly follows the previous pure
										// insertion extends that queued entry. Example: previous
										// Offset 10 and AddedLength 3, then typing 2 symbols at
										// offset 13, gives AddedLength 5 and a later end pointer.
										if (onTheFlyChanges.Count > 0 &&
											change.AddedLength > 0 && change.RemovedLength == 0)
										{
											var prevChange = onTheFlyChanges[onTheFlyChanges.Count - 1];
											if (prevChange.RemovedLength == 0 &&
												change.Offset == (prevChange.Offset + prevChange.AddedLength))
											{
												prevChange.AddedLength = prevChange.AddedLength + change.AddedLength;
												prevChange.ChangeEndPosition = changeEndPosition;
												addCurrChange = true;
											}
										}

										if (!addCurrChange)
										{
											var newChange = new OnTheFlyChange();
											newChange.ChangeStartPosition = changeStartPosition;
											newChange.ChangeEndPosition = changeEndPosition;
											newChange.Offset = change.Offset;
											newChange.AddedLength = change.AddedLength;
											newChange.RemovedLength = change.RemovedLength;

											onTheFlyChanges.Add(newChange);
										}
									}
								}
							}
						}
					}
					else
					{
						// A change event with no change list queues a recheck of the whole
						// document.
						onTheFlyChanges.Add(new OnTheFlyChange()
						{
							ChangeStartPosition = richWebEditor.Document.ContentStart,
							ChangeEndPosition = richWebEditor.Document.ContentEnd,
							Offset = 0,
							AddedLength = 0,
							RemovedLength = 0
						});
					}
				}

				DisplayMisspellWordOnOverlay(false, false, false);
				// Marks the selection event that WPF raises after this text change as part of the
				// edit, so SelectionChanged skips it.
				isSelectedAfterChange = true;
			}
			catch (Exception ex)
			{
				var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
				logger.Error("richWebEditor_TextChanged raises Exception:", ex);
			}
		}

		/// <summary>
		/// When the caret jumps away from the word being edited, it queues that word for checking.
		/// </summary>
		private void richWebEditor_SelectionChanged(object sender, RoutedEventArgs e)
		{
			try
			{
				if (richWebEditor.Selection == null ||
					richWebEditor.Selection.Start == null ||
					richWebEditor.Selection.End == null)
				{
					return;
				}

				// Runs only for a collapsed caret, outside the selection move caused by typing,
				// and with an edit pending.
				if ((autoSpellChecking == true) &&
					(richWebEditor.Selection.Start.Equals(richWebEditor.Selection.End)) &&
					(!isSelectedAfterChange) &&
					(currChange != null) && (currChange.ChangeStartPosition != null) &&
					(onTheFlyChanges != null))
				{
					// If the text between the caret and the start of the edit contains a divider,
					// the caret has left the edited word. Example: typing "helo" and then clicking
					// two words later finds a space, so "helo" is queued.
					var changingRange = new TextRange(richWebEditor.Selection.Start, currChange.ChangeStartPosition);
					if (!changingRange.IsEmpty)
					{
						lock (onTheFlyChangesSyncRoot)
						{
							string text = changingRange.Text;
							for (int j = 0; j < text.Length; j++)
							{
								char ch = text[j];

								if (IsWordDivider(ch))
								{
									onTheFlyChanges.Add(currChange);
									currChange = null;
									checkWord = true;
									break;
								}
							}
                        }
					}
				}

				isSelectedAfterChange = false;
			}
			catch (Exception ex)
			{
				var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
				logger.Error("richWebEditor_SelectionChanged raises Exception:", ex);
			}
		}

		/// <summary>
		/// Leaving the editor queues the pending edit if it added or removed text, and forces the
		/// worker to check that word even though the caret is still inside it.
		/// </summary>
		private void richWebEditor_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				if (richWebEditor.Selection == null ||
					richWebEditor.Selection.Start == null ||
					richWebEditor.Selection.End == null)
				{
					return;
				}

				if ((autoSpellChecking == true) &&
					(currChange != null) &&
					(onTheFlyChanges != null))
				{
					if (currChange.AddedLength > 0 ||
						currChange.RemovedLength > 0)
					{
						lock (onTheFlyChangesSyncRoot)
						{
							onTheFlyChanges.Add(currChange);
							checkWord = true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
				logger.Error("richWebEditor_LostFocus raises Exception:", ex);
			}
		}

		/// <summary>
		/// Returns true unless the engine reports the word at the start of the pending edit as
		/// misspelled. A missing selection, nothing pending, or an exception all give true. The
		/// edit is then queued for the worker either way.
		/// </summary>
		public bool CheckLastChange()
		{
			bool isWordCorrect = true;

			try
			{
				if (richWebEditor.Selection == null ||
					richWebEditor.Selection.Start == null ||
					richWebEditor.Selection.End == null)
				{
					return isWordCorrect;
				}

				if ((autoSpellChecking == true) &&
					(currChange != null) && (currChange.ChangeStartPosition != null) &&
					(onTheFlyChanges != null))
				{
					if (currChange.AddedLength > 0 ||
						currChange.RemovedLength > 0)
					{
						// The range widens backward to the previous divider, so the whole edited
						// word is checked and not only the typed part.
						var textRange = GetNextWordRangeFromAnyWhere(currChange.ChangeStartPosition);
						if (textRange != null)
						{
							var wordToCheck = CleanWordToCheck(textRange);

							if (!string.IsNullOrEmpty(wordToCheck))
							{
								try
								{
									isWordCorrect = checkSpellingManager.SpellCheckerEngine.Spell(wordToCheck);
								}
								catch (Exception ex)
								{
									var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
									logger.Error("Spell '" + wordToCheck + "' raises Exception:", ex);
								}
							}
						}

						lock (onTheFlyChangesSyncRoot)
						{
							onTheFlyChanges.Add(currChange);
							checkWord = true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
				logger.Error("CheckLastChange raises Exception:", ex);
			}

			return isWordCorrect;
		}

		/// <summary>
		/// Restarts automatic checking with a fresh queue. The queue holds one entry covering the
		/// whole document, so existing text is checked once before the worker follows edits.
		/// </summary>
		public void StartAutoSpellCheck()
		{
			if (threadAutoSpellCheck != null)
			{
				StopAutoSpellCheck();
			}

			autoSpellChecking = true;

			onTheFlyChanges = new List<OnTheFlyChange>();
			currChange = null;

			int addedLength = 0;
			onTheFlyChanges.Add(new OnTheFlyChange()
			{
				ChangeStartPosition = richWebEditor.Document.ContentStart,
				ChangeEndPosition = richWebEditor.Document.ContentEnd,
				Offset = 0,
				AddedLength = addedLength,
				RemovedLength = 0
			});

			threadAutoSpellCheck = new Thread(AutoSpellCheckSynchrone);
			threadAutoSpellCheck.IsBackground = true;
			threadAutoSpellCheck.Priority = ThreadPriority.BelowNormal;
			threadAutoSpellCheck.Start();
		}

		/// <summary>
		/// Aborting the worker, then clearing, removes all segments and underlines. The flag goes
		/// false last, so no handler queues work in between.
		/// </summary>
		public void StopAutoSpellCheck()
		{
			if (threadAutoSpellCheck != null)
			{
				threadAutoSpellCheck.Abort();
				threadAutoSpellCheck = null;
			}

			Clear();
			autoSpellChecking = false;
		}

		/// <summary>
		/// Worker loop that runs until it is aborted. Each pass dequeues one edited range and
		/// checks word by word from its start until the scan reaches the range's end, no word is
		/// left, or 200 misspelled words are stored.
		/// </summary>
		public void AutoSpellCheckSynchrone()
		{
			TextPointer textPointer = richWebEditor.Document.ContentStart;
			OnTheFlyChange change = null;

			var wordCount = 0;

			// Errors in one pass are logged and the loop moves on. A thread abort is caught, but
			// the runtime raises it again when the catch block ends, which ends the loop.
			while (true)
			{
				try
				{
					// Polls about every 100 ms. The count is read outside the lock and read again
					// under the lock before dequeuing.
					if (Thread.CurrentThread.IsAlive)
					{
						Thread.Sleep(100);
					}

					if (onTheFlyChanges.Count == 0)
					{
						continue;
					}

					lock (onTheFlyChangesSyncRoot)
					{
						change = null;
						if (onTheFlyChanges.Count > 0)
						{
							change = onTheFlyChanges[0];
							onTheFlyChanges.RemoveAt(0);
						}
					}

					bool firstWord = true;
					if (change != null)
					{
						// The start pointer is a live TextPointer, so it still marks the same
						// place after later typing has moved the text.
						textPointer = change.ChangeStartPosition;
						TextRange textRange;
						do
						{
							{
								string wordToCheck;
								TextRange additionTextRange;
								string additionWordToCheck;
								bool checkAdditionalWord;

								bool somethingChange = false;

								textRange = null;
								bool needContinue = false;
								richWebEditor.Dispatcher.Invoke(new Action(() =>
								{
									try
									{
										// Underlines containing the current pointer are dropped
										// before the word there is checked again, so a word that
										// is now spelled correctly loses its mark.
										var wordSegments = GetWordSegments(textPointer);
										foreach (var wordSegment in wordSegments)
										{
											if (debug)
											{
												Console.WriteLine("Remove1: {0}", wordSegment.MisspellWord);
											}
											RemoveSegment(wordSegment);
											somethingChange = true;
										}
										if (somethingChange)
										{
                                            DisplayMisspellWordOnOverlay(false, false, false);
											somethingChange = false;
										}

										// The first word of a range is found by backing up to the
										// previous divider. Later words are found by moving
										// forward from the pointer.
										if (firstWord)
										{
											textRange = GetNextWordRangeFromAnyWhere(textPointer);
											firstWord = false;
											// The word holding the caret is skipped unless
											// checkWord forces it, so a word still being typed is
											// not marked. needContinue skips the rest of this
											// step, and the loop moves on to the next word.
											if (textRange != null &&
												textRange.Contains(richWebEditor.CaretPosition) &&
												!checkWord)
											{
												textPointer = GetNextNonSpace(textRange.End);
												needContinue = true;
											}
										}
										else
										{
											textRange = GetNextWordRange(textPointer);
										}
										checkWord = false;
									}
									catch (Exception ex)
									{
										var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
										logger.Error("AutoSpellCheckSynchrone.richWebEditor.Dispatcher.Invoke raises Exception:", ex);
									}
								}));

								if (!needContinue)
								{
									wordToCheck = null;
									if (textRange != null)
									{
										richWebEditor.Dispatcher.Invoke(new Action(() =>
										{
											try
											{
												// The pointer moves to the first non-divider after
												// this word, so the next step finds the following
												// word.
												textPointer = GetNextNonSpace(textRange.End);
												wordToCheck = CleanWordToCheck(textRange);
											}
											catch (Exception ex)
											{
												var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
												logger.Error("AutoSpellCheckSynchrone.richWebEditor.Dispatcher.Invoke raises Exception:", ex);
											}
										}));

										if (!string.IsNullOrEmpty(wordToCheck))
										{
											// For both the ignore-list check and the limit,
											// `continue` goes to the loop condition. The
											// apostrophe checks, the pause and the end-of-range
											// test are skipped for that step.
											if (listOfWordsToIgnoreAll != null && listOfWordsToIgnoreAll.Contains(wordToCheck.ToLower()))
											{
												continue;
											}

											lock (onTheFlyChangesSyncRoot)
											{
												wordCount = misspellWordSegments.Count;
											}
											if (wordCount > maxMisspellWordCount)
											{
												continue;
											}

											SpellWord(wordToCheck, textRange, ref somethingChange);
										}
									}

									additionTextRange = null;
									additionWordToCheck = null;
									checkAdditionalWord = false;
									// If the character just before the edit is an apostrophe, the
									// word on the far side of it is checked as well. An edit next
									// to an apostrophe can change how the words around it split.
									if (change.ChangeStartPosition != null)
									{
										richWebEditor.Dispatcher.Invoke(new Action(() =>
											{
												try
												{
													var changeStartPosition = change.ChangeStartPosition;
													// A pointer between elements is moved back to a text
													// insertion position before the character is read.
													if (!changeStartPosition.IsAtInsertionPosition)
													{
														changeStartPosition = changeStartPosition.GetInsertionPosition(LogicalDirection.Backward);
													}

													if (changeStartPosition != null)
													{
														TextPointer nextPosition;
														char ch = GetNextCharacter(changeStartPosition, LogicalDirection.Backward, out nextPosition);
														if (ch == '\'')
														{
															if (nextPosition != null)
															{
																additionTextRange = GetNextWordRangeFromAnyWhere(nextPosition);
																if (additionTextRange != null)
																{
																	additionWordToCheck = CleanWordToCheck(additionTextRange);

																	if (!string.IsNullOrEmpty(additionWordToCheck) && additionWordToCheck != wordToCheck)
																	{
																		checkAdditionalWord = true;
																	}
																}
															}
														}
													}
												}
												catch (Exception ex)
												{
													var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
													logger.Error("AutoSpellCheckSynchrone.richWebEditor.Dispatcher.Invoke raises Exception:", ex);
												}
											}));
									}

									// The character after the edit is only looked at when the one
									// before did not already give an extra word.
									if (!checkAdditionalWord &&
										change.ChangeEndPosition != null)
									{
										richWebEditor.Dispatcher.Invoke(new Action(() =>
											{
												try
												{
													var changeEndPosition = change.ChangeEndPosition;
													if (!changeEndPosition.IsAtInsertionPosition)
													{
														changeEndPosition = changeEndPosition.GetInsertionPosition(LogicalDirection.Forward);
													}

													if (changeEndPosition != null)
													{
														TextPointer nextPosition;
														char ch = GetNextCharacter(changeEndPosition, LogicalDirection.Forward, out nextPosition);
														if (ch == '\'')
														{
															if (nextPosition != null)
															{
																additionTextRange = GetNextWordRangeFromAnyWhere(nextPosition);
																if (additionTextRange != null)
																{
																	additionWordToCheck = CleanWordToCheck(additionTextRange);

																	if (!string.IsNullOrEmpty(additionWordToCheck) && additionWordToCheck != wordToCheck)
																	{
																		checkAdditionalWord = true;
																	}
																}
															}
														}
													}
												}
												catch (Exception ex)
												{
													var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
													logger.Error("AutoSpellCheckSynchrone.richWebEditor.Dispatcher.Invoke raises Exception:", ex);
												}
											}));
									}

									if (checkAdditionalWord)
									{
										if (listOfWordsToIgnoreAll != null && listOfWordsToIgnoreAll.Contains(additionWordToCheck.ToLower()))
										{
											continue;
										}

										lock (onTheFlyChangesSyncRoot)
										{
											wordCount = misspellWordSegments.Count;
										}
										if (wordCount > maxMisspellWordCount)
										{
											continue;
										}

										SpellWord(additionWordToCheck, additionTextRange, ref somethingChange);
									}
									// Only the newest underline is added here, without clearing
									// the others, so each find shows at once.
									Thread.Sleep(waitingTimeBetweenWordChecking);

									if (somethingChange)
									{
										DisplayMisspellWordOnOverlay(true, false, true);
										somethingChange = false;
									}

									// The range is finished once the next word would start at or
									// after the edit's end pointer.
									if (change.ChangeEndPosition != null && textPointer != null)
									{
										bool needBreak = false;
										richWebEditor.Dispatcher.Invoke(new Action(() =>
										{
											try
											{
												if (textPointer.CompareTo(change.ChangeEndPosition) >= 0)
												{
													needBreak = true;
												}
											}
											catch (Exception ex)
											{
												var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
												logger.Error("AutoSpellCheckSynchrone.richWebEditor.Dispatcher.Invoke raises Exception:", ex);
											}
										}));
										if (needBreak == true)
										{
											break;
										}
									}

									lock (onTheFlyChangesSyncRoot)
									{
										wordCount = misspellWordSegments.Count;
									}
								}
							}
						} while (textPointer != null &&
									textRange != null && wordCount < maxMisspellWordCount);
					}
				}
				catch (ThreadAbortException)
				{ }
				catch (Exception ex)
				{
					var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
					logger.Error("AutoSpellCheckSynchrone raises Exception:", ex);
				}
			}
		}

		/// <summary>
		/// Asks the engine about one word. An engine error counts as correct and is logged. A
		/// misspelled word becomes a new segment and sets somethingChange.
		/// </summary>
		private void SpellWord(string wordToCheck, TextRange textRange, ref bool somethingChange)
		{
			bool isWordCorrect = true;
			try
			{
				isWordCorrect = checkSpellingManager.SpellCheckerEngine.Spell(wordToCheck);
			}
			catch (ThreadAbortException)
			{ }
			catch (Exception ex)
			{
				var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
				isWordCorrect = true;
				logger.Error("Spell '" + wordToCheck + "' raises Exception:", ex);
			}

			if (!isWordCorrect)
			{
				try
				{
					var misspellWordSegment =
						new RichTextBoxMisspellWordSegment()
						{
							TextRange = textRange,
							MisspellWord = wordToCheck.ToLowerInvariant()
						};

					lock (onTheFlyChangesSyncRoot)
					{
						misspellWordSegments.Add(misspellWordSegment);
					}

					somethingChange = true;
					if (debug)
					{
						Console.WriteLine("Add: {0}", misspellWordSegment.MisspellWord);
					}
				}
				catch (ThreadAbortException)
				{ }
				catch (Exception ex)
				{
					var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
					logger.Error("SpellWord raises Exception:", ex);
				}
			}
			else
			{
				if (debug)
				{
					Console.WriteLine(wordToCheck);
				}

				// A correct word with an apostrophe removes underlines lying entirely inside it.
				// Parts of it may have been flagged while it was split differently. Example: "don"
				// marked before "don't" was finished.
				if (wordToCheck.Contains("'"))
				{
					try
					{
						lock (onTheFlyChangesSyncRoot)
						{
							if (misspellWordSegments.Count > 0)
							{
								var currentMisspellWordSegmentsToRemove = new List<RichTextBoxMisspellWordSegment>();

								foreach (var misspellWordSegment in misspellWordSegments)
								{
									RichTextBoxMisspellWordSegment currMisspellWordSegment =
										misspellWordSegment as RichTextBoxMisspellWordSegment;
									if (currMisspellWordSegment != null &&
										currMisspellWordSegment.TextRange != null &&
										textRange.Contains(currMisspellWordSegment.TextRange.Start) &&
										textRange.Contains(currMisspellWordSegment.TextRange.End))
									{
										currentMisspellWordSegmentsToRemove.Add(currMisspellWordSegment);
									}
								}

								if (currentMisspellWordSegmentsToRemove.Count > 0)
								{
									foreach (var currMisspellWordSegment in currentMisspellWordSegmentsToRemove)
									{
										RemoveSegment(currMisspellWordSegment);
									}
                                    // Removal runs on this worker thread while the lock is held.
                                    // The redraw is only queued with BeginInvoke, not run and
                                    // waited for with Invoke.
                                    richWebEditor.Dispatcher.BeginInvoke(new Action<bool, bool, bool>(DisplayMisspellWordOnOverlay), false, false, false);
								}
							}
						}
					}
					catch (ThreadAbortException)
					{ }
					catch (Exception ex)
					{
						var logger = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("SpellCheckerForRichTextBox");
						logger.Error("SpellWord raises Exception:", ex);
					}
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// True while a manual pass or one of the editing commands runs. Drawing depends on it when
		/// automatic checking is off.
		/// </summary>
		public bool IsChangingText
		{
			get;
			private set;
		}

		public bool IsAutoSpellChecking
		{
			get { return autoSpellChecking; }
		}

		#region Word Extension

		/// <summary>
		/// Removes bullet characters and tabs that come with list or tabbed text. A trailing CRLF
		/// removes every CRLF, so "word\r\n" becomes "word".
		/// </summary>
		private string CleanWordToCheck(TextRange wordToCheck)
		{
			var textInRun = wordToCheck.Text.Replace("•", "").Replace("\t", "");
			if (textInRun.EndsWith("\r\n"))
			{
				textInRun = textInRun.Replace("\r\n", "");
			}

			return textInRun;
		}

		/// <summary>
		/// Finds the word at or after position: it skips dividers, then runs to the next divider.
		/// Returns null when no divider follows the word's start.
		/// </summary>
		public static TextRange GetNextWordRange(TextPointer position)
		{
			TextPointer start = GetNextNonSpace(position);
			if (start != null)
			{
				TextPointer end = GetNextSpace(start);
				if (end != null && start.CompareTo(end) != 0)
				{
					TextRange range = new TextRange(start, end);
					if (!range.IsEmpty)
					{
						return range;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike GetNextWordRange, this starts from the previous divider, or the document start if
		/// there is none. It falls back to the document end, so a word the caret is inside, or the
		/// last word, is still found.
		/// </summary>
		public static TextRange GetNextWordRangeFromAnyWhere(TextPointer position)
		{
			var tpS = GetPreviousSpace(position);
			if (tpS != null)
			{
				position = tpS;
			}
			else
			{
				position = position.DocumentStart;
			}

			TextPointer start = GetNextNonSpace(position);
			if (start != null)
			{
				TextPointer end = GetNextSpace(start);
				if (end == null)
				{
					end = start.DocumentEnd;
				}

				if (end != null && start.CompareTo(end) != 0)
				{
					TextRange range = new TextRange(start, end);
					if (!range.IsEmpty)
					{
						return range;
					}
				}
			}
			return null;
		}

		public static TextPointer GetNextNonSpace(TextPointer position)
		{
			return GetNextNonSpace(position, position.DocumentEnd);
		}

		public static TextPointer GetNextNonSpace(TextPointer position, TextPointer untilPosition)
		{
			return GetNextPointer(false, position, LogicalDirection.Forward, untilPosition);
		}

		public static TextPointer GetNextSpace(TextPointer position)
		{
			return GetNextSpace(position, position.DocumentEnd);
		}

		public static TextPointer GetNextSpace(TextPointer position, TextPointer untilPosition)
		{
			return GetNextPointer(true, position, LogicalDirection.Forward, untilPosition);
		}

		public static TextPointer GetPreviousNonSpace(TextPointer position)
		{
			return GetPreviousNonSpace(position, position.DocumentStart);
		}

		public static TextPointer GetPreviousNonSpace(TextPointer position, TextPointer untilPosition)
		{
			return GetNextPointer(false, position, LogicalDirection.Backward, untilPosition);
		}

		public static TextPointer GetPreviousSpace(TextPointer position)
		{
			return GetPreviousSpace(position, position.DocumentStart);
		}

		public static TextPointer GetPreviousSpace(TextPointer position, TextPointer untilPosition)
		{
			return GetNextPointer(true, position, LogicalDirection.Backward, untilPosition);
		}

		/// <summary>
		/// Returns the character next to fromPosition in the given direction, or '\0' when none can
		/// be read. At an element boundary it reads from the next insertion position looking back
		/// instead. nextPosition is that next insertion position, or null at the document edge.
		/// </summary>
		public static char GetNextCharacter(TextPointer fromPosition, LogicalDirection inDirection, out TextPointer nextPosition)
		{
			char firstCharacter = '\0';

			nextPosition = fromPosition.GetNextInsertionPosition(inDirection);
			char[] cc = new char[1] { '\0' };

			var res = fromPosition.GetTextInRun(inDirection, cc, 0, 1);
			if (res == 1)
			{
				firstCharacter = cc[0];
			}
			else if (nextPosition != null)
			{
				res = nextPosition.GetTextInRun((inDirection == LogicalDirection.Forward ? LogicalDirection.Backward : LogicalDirection.Forward), cc, 0, 1);
				if (res == 1)
				{
					firstCharacter = cc[0];
				}
			}

			return firstCharacter;
		}

		public static TextPointer GetNextPointer(bool nextSpace, TextPointer fromPosition, LogicalDirection inDirection)
		{
			return GetNextPointer(nextSpace, fromPosition, inDirection, inDirection == LogicalDirection.Forward ? fromPosition.DocumentEnd : fromPosition.DocumentStart);
		}

		/// <summary>
		/// Scans in one direction with a three-character window: previous, current and next
		/// character. It returns the position just before the first current character that is a
		/// divider (nextSpace true) or not a divider (nextSpace false). Example: scanning forward
		/// for a space from the start of "ab c" returns the position between "b" and the space.
		/// </summary>
		public static TextPointer GetNextPointer(bool nextSpace, TextPointer fromPosition, LogicalDirection inDirection, TextPointer untilPosition)
		{
			char firstCharacter = '\0', secondCharacter = '\0', thirdCharacter = '\0';
			TextPointer start;
			TextPointer end;
			TextPointer nextPosition;
			LogicalDirection backwardDirection = (inDirection == LogicalDirection.Forward ? LogicalDirection.Backward : LogicalDirection.Forward);

			TextPointer test = fromPosition;
			// Positions inside element markup are moved to a text insertion position, so that
			// characters can be read from there.
			if (!test.IsAtInsertionPosition)
			{
				test = test.GetInsertionPosition(inDirection);
			}

			// Returns null when the start is already at or beyond the limit in the scan direction.
			if (inDirection == LogicalDirection.Forward ?
				fromPosition.CompareTo(untilPosition) >= 0 : fromPosition.CompareTo(untilPosition) <= 0)
			{
				return null;
			}

			// Sets up the window: the first character is behind the start, the second is ahead of
			// it.
			firstCharacter = GetNextCharacter(test, backwardDirection, out nextPosition);

			secondCharacter = GetNextCharacter(test, inDirection, out nextPosition);
			while (true)
			{
				if (nextPosition == null ||
					(inDirection == LogicalDirection.Forward ?
					fromPosition.CompareTo(untilPosition) >= 0 : fromPosition.CompareTo(untilPosition) <= 0))
				{
					return null;
				}

				// Keeps the position before the current character, so a match returns the point
				// just in front of it.
				start = test;
				test = nextPosition;
				thirdCharacter = GetNextCharacter(test, inDirection, out nextPosition);
				if (nextSpace ? IsWordDivider(secondCharacter, firstCharacter, thirdCharacter) : !IsWordDivider(secondCharacter, firstCharacter, thirdCharacter))
				{
					return start;
				}

				firstCharacter = secondCharacter;
				secondCharacter = thirdCharacter;
			}
		}

		/// <summary>
		/// An apostrophe between two characters splits words only when one of its neighbours is
		/// itself a divider. "don't" stays one word, while "it' s" splits. If a neighbour is
		/// missing ('\0'), the single-character test applies, and it treats the apostrophe as
		/// punctuation.
		/// </summary>
		public static bool IsWordDivider(char character, char previousCharacter, char nextCharacter)
		{
			if (character == '\'' && previousCharacter != 0 && nextCharacter != 0)
			{
				return IsWordDivider(previousCharacter) || IsWordDivider(nextCharacter);
			}

			return IsWordDivider(character);
		}

		/// <summary>
		/// Surrogate halves count as dividers, so characters outside the Basic Multilingual Plane
		/// end a word.
		/// </summary>
		private static bool IsWordDivider(char character)
		{
			return
				Char.IsWhiteSpace(character) ||
				Char.IsPunctuation(character) ||
				Char.IsSymbol(character) ||
				Char.IsControl(character) ||
				Char.IsSurrogate(character) ||
				Array.IndexOf(punctuation, character) >= 0;
		}
		#endregion

		/// <summary>
		/// Moves to the next stored segment and selects its text in the editor. Returns null once
		/// all segments are used up. The index keeps rising until Clear resets it.
		/// </summary>
		public MisspellWordSegment NextWord()
		{
			MisspellWordSegment result = null;

			lock (onTheFlyChangesSyncRoot)
			{
				currentIndex++;

				if (currentIndex < misspellWordSegments.Count)
				{
					var misspellWordSegment = misspellWordSegments[currentIndex];
					var misspeltTextRange = misspellWordSegment.TextRange;
					result = misspellWordSegment;
					richWebEditor.Selection.Select(misspeltTextRange.Start, misspeltTextRange.End);
				}
			}
			return result;
		}

		/// <summary>
		/// Monitor locks can be taken again by the thread that holds them, so callers that already
		/// hold onTheFlyChangesSyncRoot can call this.
		/// </summary>
		private void RemoveSegment(RichTextBoxMisspellWordSegment segment)
		{
			lock (onTheFlyChangesSyncRoot)
			{
				misspellWordSegments.Remove(segment);
				segment.Dispose();
			}
		}

		private void RemoveAllSegmentsForTheWord(string ignoreWord)
		{
			lock (onTheFlyChangesSyncRoot)
			{
				// Loops over a copy, because RemoveSegment changes the list being iterated.
				foreach (var segment in new List<RichTextBoxMisspellWordSegment>(misspellWordSegments))
				{
					if (string.Compare(ignoreWord, segment.MisspellWord, StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						RemoveSegment(segment);
					}
				}
			}
		}

		private void IgnoreAllInternal(MisspellWordSegment misspellWordSegment)
		{
			var segment = misspellWordSegment as RichTextBoxMisspellWordSegment;
			if (segment != null)
			{
				RemoveAllSegmentsForTheWord(segment.MisspellWord);
			}
		}

		/// <summary>
		/// Removes only this one occurrence and then redraws at once. IsChangingText stays true
		/// while the call runs, so the overlay is redrawn even with automatic checking off.
		/// </summary>
		public void Ignore(MisspellWordSegment misspellWordSegment)
		{
			IsChangingText = true;

			var segment = misspellWordSegment as RichTextBoxMisspellWordSegment;
			if (segment != null)
			{
				RemoveSegment(segment);
			}

			DisplayMisspellWordOnOverlay(true);

			IsChangingText = false;
		}

		/// <summary>
		/// Removes every occurrence of the word, ignoring case, and records it in lower case. Both
		/// passes compare their words against that list and skip matches.
		/// </summary>
		public void IgnoreAll(MisspellWordSegment misspellWordSegment)
		{
			IsChangingText = true;

			IgnoreAllInternal(misspellWordSegment);

			DisplayMisspellWordOnOverlay(true);

			if (misspellWordSegment != null &&
				!string.IsNullOrEmpty(misspellWordSegment.MisspellWord) &&
				!listOfWordsToIgnoreAll.Contains(misspellWordSegment.MisspellWord))
			{
				listOfWordsToIgnoreAll.Add(misspellWordSegment.MisspellWord.ToLower());
			}

			IsChangingText = false;
		}

		/// <summary>
		/// Uses the live text of the range, with its original casing, for the engine and the
		/// personal dictionary. Then it removes every underlined occurrence of that word.
		/// </summary>
		public void AddToDictionary(MisspellWordSegment misspellWordSegment)
		{
			IsChangingText = true;

			var segment = misspellWordSegment as RichTextBoxMisspellWordSegment;

			if (segment != null)
			{
				var theWord = segment.TextRange.Text;
				if (!string.IsNullOrEmpty(theWord) &&
					!checkSpellingManager.PersonalDictionary.Contains(theWord))
				{
					checkSpellingManager.SpellCheckerEngine.Add(theWord);
					checkSpellingManager.PersonalDictionary.Add(theWord);
				}
				IgnoreAllInternal(segment);
				DisplayMisspellWordOnOverlay(true);
			}

			IsChangingText = false;
		}

		/// <summary>
		/// Writing the replacement into the live range changes the document and raises TextChanged.
		/// With automatic checking on, that queues the new text for checking.
		/// </summary>
		public void Change(MisspellWordSegment misspellWordSegment, string with)
		{
			IsChangingText = true;

			var segment = misspellWordSegment as RichTextBoxMisspellWordSegment;
			if (segment != null)
			{
				var replacementWord = with;
				segment.TextRange.Text = replacementWord;
				RemoveSegment(segment);
			}

			DisplayMisspellWordOnOverlay(true);

			IsChangingText = false;
		}

		/// <summary>
		/// Replaces every stored occurrence whose word matches the given one, ignoring case, and
		/// removes each of those segments.
		/// </summary>
		public void ChangeAll(MisspellWordSegment misspellWordSegment, string with)
		{
			IsChangingText = true;

			var segment = misspellWordSegment as RichTextBoxMisspellWordSegment;
			if (segment != null)
			{
				var replacementWord = with;

				lock (onTheFlyChangesSyncRoot)
				{
					foreach (var seg in new List<RichTextBoxMisspellWordSegment>(misspellWordSegments))
					{
						if (string.Compare(segment.MisspellWord, seg.MisspellWord, StringComparison.InvariantCultureIgnoreCase) == 0)
						{
							seg.TextRange.Text = replacementWord;
							RemoveSegment(seg);
						}
					}
				}
			}

			DisplayMisspellWordOnOverlay(true);

			IsChangingText = false;
		}

		/// <summary>
		/// Disposes and drops every segment and resets the NextWord cursor. The immediate redraw
		/// then empties the overlay, because the list is empty.
		/// </summary>
		public void Clear()
		{
			IsChangingText = true;

			lock (onTheFlyChangesSyncRoot)
			{
				if (misspellWordSegments.Count > 0)
				{
					foreach (var misspellWordSegment in misspellWordSegments)
					{
						misspellWordSegment.Dispose();
					}
					misspellWordSegments.Clear();
				}

				currentIndex = -1;
			}

			DisplayMisspellWordOnOverlay(true);

			IsChangingText = false;
		}

		/// <summary>
		/// Returns all segments whose range contains the pointer. An exception while comparing
		/// ranges stops the search and returns the matches found so far.
		/// </summary>
		private RichTextBoxMisspellWordSegment[] GetWordSegments(TextPointer textPointer)
		{
			var samePositionTextSegment = new List<RichTextBoxMisspellWordSegment>();
			if (textPointer != null)
			{
				lock (onTheFlyChangesSyncRoot)
				{
					try
					{
						foreach (var ms in misspellWordSegments)
						{
							if (ms.TextRange.Contains(textPointer))
							{
								samePositionTextSegment.Add(ms);
							}
						}
					}
					catch
					{ }
				}
			}
			return samePositionTextSegment.ToArray();
		}

		/// <summary>
		/// Returns the first stored segment containing the pointer, or null. The selection and
		/// text-change handlers use it to tell whether an edit lands on an underlined word.
		/// </summary>
		private RichTextBoxMisspellWordSegment GetWordSegment(TextPointer textPointer)
		{
			if (textPointer != null)
			{
				lock (onTheFlyChangesSyncRoot)
				{
					foreach (var ms in misspellWordSegments)
					{
						if (ms.TextRange != null &&
							ms.TextRange.Contains(textPointer))
						{
							return ms;
						}
					}
				}
			}
			return null;
		}

		public MisspellWordSegment GetWordSegmentAtCaretPosition()
		{
			return GetWordSegment(richWebEditor.CaretPosition);
		}

		/// <summary>
		/// The point is in editor coordinates. Passing true snaps it to the nearest text position,
		/// so a point in blank space still finds a nearby word.
		/// </summary>
		public MisspellWordSegment GetWordSegment(double x, double y)
		{
			var textPointer = richWebEditor.GetPositionFromPoint(new Point(x, y), true);
			return GetWordSegment(textPointer);
		}

		/// <summary>
		/// Returns a copy taken under the lock, so callers can iterate it while the worker threads
		/// keep changing the list.
		/// </summary>
		public MisspellWordSegment[] GetMisspellWordSegments()
		{
			MisspellWordSegment[] result;
			lock (onTheFlyChangesSyncRoot)
			{
				result = misspellWordSegments.ToArray();
			}
			return result;
		}
		#endregion
	}
}
