/*
 * Converts between emoticon text such as ":-)" and small inline images in WPF flow documents. A
 * lazily built map links each emoticon string to an image resource name, and a reverse map links
 * each name back to one emoticon. ParseText walks the top-level paragraphs of a RichTextBox and,
 * through ProcessInlines and FindFirstEmoticon, replaces emoticon text in Runs with 16x16 images;
 * GetPlainText turns a document back into text. Every entry point calls InitEmoticons first, since
 * both maps stay null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Torravan.Desktop.WPFCommon.Controls;
using System.Windows.Media;

namespace Torravan.Desktop.WPFCommon
{
	[Serializable]
	public class EmoticonsHelperKv
	{
		/// <summary>
		/// Maps an emoticon string to an image resource name; several strings share one name, e.g.
		/// ":)" and ":-)" both map to Smile.
		/// </summary>
		private static Dictionary<string, string> m_Emoticons;
		private static Dictionary<string, string> m_EmoticonsReverse;

		private static void InitEmoticons()
		{
			if (m_Emoticons != null)
				return;

			m_Emoticons = new Dictionary<string, string>();
			m_Emoticons[":D"] = "Common.Images.Emoticons.Laugh";
			m_Emoticons[":-D"] = "Common.Images.Emoticons.Laugh";
			m_Emoticons[";)"] = "Common.Images.Emoticons.Wink";
			m_Emoticons[";-)"] = "Common.Images.Emoticons.Wink";
			m_Emoticons[":)"] = "Common.Images.Emoticons.Smile";
			m_Emoticons[":-)"] = "Common.Images.Emoticons.Smile";
			m_Emoticons["8)"] = "Common.Images.Emoticons.Cool";
			m_Emoticons["8-)"] = "Common.Images.Emoticons.Cool";
			m_Emoticons[":p"] = "Common.Images.Emoticons.Cheeky";
			m_Emoticons[":-p"] = "Common.Images.Emoticons.Cheeky";
			m_Emoticons[":o"] = "Common.Images.Emoticons.Surprised";
			m_Emoticons[":-o"] = "Common.Images.Emoticons.Surprised";
			m_Emoticons[":("] = "Common.Images.Emoticons.Sad";
			m_Emoticons[":-("] = "Common.Images.Emoticons.Sad";
			m_Emoticons[":'("] = "Common.Images.Emoticons.Cry";
			m_Emoticons[":'-("] = "Common.Images.Emoticons.Cry";
			m_Emoticons[":@"] = "Common.Images.Emoticons.Angry";
			m_Emoticons[":-@"] = "Common.Images.Emoticons.Angry";
			m_Emoticons[">:@"] = "Common.Images.Emoticons.Angry";
			m_Emoticons[">:-@"] = "Common.Images.Emoticons.Angry";

			// Because names repeat, each name keeps whichever of its emoticons the key enumeration
			// yields last, so GetPlainText may give ":-)" for an image parsed from ":)".
			m_EmoticonsReverse = new Dictionary<string, string>();
			foreach (string s in m_Emoticons.Keys)
			{
				m_EmoticonsReverse[m_Emoticons[s]] = s;
			}
		}

		/// <summary>
		/// Converts flow document content into plain text.
		/// </summary>
		/// <param name="doc">FlowDocument</param>
		/// <returns>string</returns>
		public static string GetPlainText(FlowDocument doc)
		{
			InitEmoticons();

			StringBuilder txt = new StringBuilder();

			// Only Paragraph blocks are read, and paragraphs are joined with no separator. Runs
			// give their text. Images whose source is a BitmapImage are turned back into an
			// emoticon through the reverse map, keyed by the UriSource string; an image not in the
			// map adds nothing.
			foreach (Block blk in doc.Blocks)
			{
				Paragraph par = blk as Paragraph;
				if (par != null)
				{
					foreach (Inline inl in par.Inlines)
					{
						if (inl is Run)
						{
							Run run = inl as Run;
							txt.Append(run.Text);
						}
						else if (inl is InlineUIContainer)
						{
							InlineUIContainer uiContainer = inl as InlineUIContainer;
							if (uiContainer != null)
							{
								Image img = uiContainer.Child as Image;
								if (img != null)
								{
									BitmapImage bitmapImg = img.Source as BitmapImage;
									if (bitmapImg != null)
									{
										string emoticon;
										if (bitmapImg.UriSource != null && m_EmoticonsReverse.TryGetValue(bitmapImg.UriSource.ToString(), out emoticon))
											txt.Append(emoticon);
									}
								}
							}
						}
					}
				}
			}

			return txt.ToString();
		}

		/// <summary>
		/// Search emoticons.
		/// </summary>
		private static int FindFirstEmoticon(string text, int startIndex, out string emoticonFound)
		{
			InitEmoticons();

			emoticonFound = string.Empty;

			// Every key is searched over the rest of the text, and the lowest start index is kept;
			// e.g. "hi :) :D" gives 3 with ":)". With no match it returns -1 and an empty
			// emoticonFound.
			int minIndx = -1;
			int indx;
			foreach (string key in m_Emoticons.Keys)
			{
				indx = text.IndexOf(key, startIndex);
				if (indx >= 0)
				{
					if (minIndx < 0 || indx < minIndx)
					{
						minIndx = indx;
						emoticonFound = key;
					}
				}
			}

			return minIndx;
		}

		public static void ParseText(FrameworkElement element)
		{
			InitEmoticons();

			RichTextBox textBox = element as RichTextBox;
			if (textBox != null)
			{
				FlowDocument fDoc = textBox.Document;
				// Only top-level Paragraph blocks are scanned; lists, tables and sections are
				// skipped.
				for (int i = 0; i < fDoc.Blocks.Count; i++)
				{
					Block blk = fDoc.Blocks.ElementAt(i);
					Paragraph par = blk as Paragraph;
					if (par != null)
					{
						ProcessInlines(textBox, par.Inlines);
					}
				}
			}
		}

		/// <summary>
		/// Process Inlines.
		/// </summary>
		private static void ProcessInlines(RichTextBox textBox, InlineCollection inlines)
		{
			// Count is read again on each pass, and replacing text changes the collection, so
			// inlines added by an edit can be reached later in this loop.
			for (int i = 0; i < inlines.Count; i++)
			{
				Inline inl = inlines.ElementAt(i);
				if (inl is Run)
				{
					Run run = inl as Run;
					string txt = run.Text;
					string emoticonFound = string.Empty;
					// Only the first emoticon in this Run is replaced on this visit.
					int indx = FindFirstEmoticon(txt, 0, out emoticonFound);

					if (indx >= 0)
					{
						// Find position
						TextPointer position = inl.ContentStart;
						bool found = false;
						// Steps one insertion position at a time until the Run text ahead of the
						// pointer begins with the emoticon.
						while (!position.GetTextInRun(LogicalDirection.Forward).StartsWith(emoticonFound))
						{
							position = position.GetNextInsertionPosition(LogicalDirection.Forward);
						}

						TextPointer end = position;
						// Advances one insertion position per character, e.g. three steps for
						// ":-)", so the range covers exactly the emoticon.
						for (int k = 0; k < emoticonFound.Length; k++)
						{
							end = end.GetNextInsertionPosition(LogicalDirection.Forward);
						}

						TextRange selection = new TextRange(position, end);
						if (textBox != null)
						{
							// Remembers whether the caret sat right after the emoticon, so it can
							// be moved past the image once the text is gone.
							found = (textBox.CaretPosition.CompareTo(selection.End) == 0) ? true : false;
						}

						selection.Text = string.Empty; // Remove text found.

						string cUri = m_Emoticons[emoticonFound];

						// Insert image on your position.
						MagicImageUid img = new MagicImageUid();
						img.Height = 16;
						img.Width = 16;
						img.Stretch = Stretch.Uniform;
						img.Source = cUri;

						// This constructor inserts the container at the position where the
						// emoticon text was removed.
						InlineUIContainer iui = new InlineUIContainer(img, position);
						iui.BaselineAlignment = BaselineAlignment.TextBottom;
						if (textBox != null)
						{
							// Puts the caret one insertion position after the image, where the
							// user was typing.
							if (found)
								textBox.CaretPosition = position.GetNextInsertionPosition(LogicalDirection.Forward);
						}
					} // if (indx >= 0)
				} // if (inl is Run)
			}
		}
	}
}
