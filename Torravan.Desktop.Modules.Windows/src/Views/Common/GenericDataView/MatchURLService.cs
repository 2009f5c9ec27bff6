/*
 * Binds text to a TextBlock through an attached Text property and shows it either as plain text or
 * as a single clickable hyperlink. The CaseData found above the TextBlock controls the choice. A
 * value becomes a link when it is one HTML anchor, or when a match of the AdvancedConfig
 * "expression.url" regex equals the whole text. A link can carry a tooltip that hosts a
 * WebBrowser, which navigates to the target when the tooltip loads. CleanTextBlock runs before
 * every rewrite: it detaches handlers and hands the previous browser to the enclosing
 * GenericDataView, which keeps browsers per TextBlock.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    public static class MatchURLService
    {
        /// <summary>
        /// Uses reflection to reach the WebBrowser's non-public "_axIWebBrowser2" field and sets
        /// Silent to true on that object. A missing field, or any exception, leaves the browser as
        /// it is.
        /// </summary>
        private static void HideScriptErrors(WebBrowser wb)
        {
            try
            {
                var fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (fiComWebBrowser == null) 
                    return;

                var objComWebBrowser = fiComWebBrowser.GetValue(wb);
                objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { true });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Attached property defaulting to null; each change is handled by OnTextChanged.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached("Text", typeof(string), typeof(MatchURLService),
                new PropertyMetadata(null, OnTextChanged));

        public static string GetText(DependencyObject d)
        {
            return d.GetValue(TextProperty) as string;
        }

        public static void SetText(DependencyObject d, string value)
        {
            d.SetValue(TextProperty, value);
        }

        static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;
            if (textBlock == null)
            {
                return;
            }

            // A null value is shown as an empty string.
            var text = (string)e.NewValue;
            if (text == null)
            {
                text = "";
            }

            // Without a CaseData above the TextBlock, the attached text is not written to it at
            // all.
            var caseData = UtilsAdvancedCfgCaseData.GetCaseData(textBlock);
            if (caseData == null)
                return;

            // Before the TextBlock is initialized, the text is set plainly; link matching happens
            // only once it is initialized.
            if (!textBlock.IsInitialized)
            {
                textBlock.Text = text;
            }
            else
            {
                MatchURL(textBlock, text);
            }
        }

        public static void MatchURL(TextBlock text_block, string new_text)
        {
            var caseData = UtilsAdvancedCfgCaseData.GetCaseData(text_block);
            if (caseData == null)
                return;

            var urlRegEx = default(string);
            bool isWebBrowserTooltipRequired = false;
            bool allowWebBrowserTooltip = false;
            string sizeSettings = "";
            if (caseData.AdvancedConfig != null)
            {
                if (caseData.AdvancedConfig.ContainsKey("expression.url"))
                {
                    urlRegEx = caseData.AdvancedConfig["expression.url"] as string;
                }

                // The mere presence of "url-preview.enable" turns on the preview, whatever its
                // value. The preview then applies to regex matches as well as anchors.
                if (caseData.AdvancedConfig.ContainsKey("url-preview.enable"))
                {
                    isWebBrowserTooltipRequired = true;
                    allowWebBrowserTooltip = true;
                    if (caseData.AdvancedConfig.ContainsKey("url-preview.size"))
                    {
                        sizeSettings = caseData.AdvancedConfig["url-preview.size"] as string;
                    }
                }
            }

            if (string.IsNullOrEmpty(new_text))
            {
                CleanTextBlock(text_block);
                text_block.Text = new_text;
                return;
            }

            // An anchor takes precedence; the regex is consulted only when the text is not an
            // anchor.
            Anchor anchorHref = AnchorHelp.GetAnchor(new_text);
            if (anchorHref == null &&
                string.IsNullOrEmpty(urlRegEx))
            {
                CleanTextBlock(text_block);
                text_block.Text = new_text;
                return;
            }

            var matchedUrl = default(string);
            bool isMatch = false;
            if (anchorHref != null)
            {
                isMatch = true;
            }
            
            if (isMatch == false)
            {
                if (string.IsNullOrEmpty(urlRegEx))
                {
                    CleanTextBlock(text_block);
                    text_block.Text = new_text;
                    return;
                }

                var regReplace = new Regex(urlRegEx);
                MatchCollection mathces = regReplace.Matches(new_text);
                if (mathces == null)
                {
                    CleanTextBlock(text_block);
                    text_block.Text = new_text;
                    return;
                }
                if (mathces.Count == 0)
                {
                    CleanTextBlock(text_block);
                    text_block.Text = new_text;
                    return;
                }
                foreach (Match m in regReplace.Matches(new_text))
                {
                    if (m.Value == new_text)
                    {
                        isMatch = true;
                        matchedUrl = new_text;
                        break;
                    }
                }
            }

            if (isMatch == true)
            {
                // For regex hits, all three strings are the whole text. For anchors, the Run shows
                // the title, while the Tag and preview use the href.
                string textForLink = matchedUrl;
                string resultLink = matchedUrl;
                string parentLink = matchedUrl;
                if (anchorHref != null)
                {
                    textForLink = anchorHref.Title;
                    resultLink = anchorHref.HRef;
                    parentLink = anchorHref.HRef;
                    if (allowWebBrowserTooltip)
                    {
                        isWebBrowserTooltipRequired = true;
                    }
                }
                Uri parentUri = null;
                if (!resultLink.StartsWith(Uri.UriSchemeHttp, StringComparison.InvariantCultureIgnoreCase))
                {
                    resultLink = string.Format("{0}://{1}", Uri.UriSchemeHttp, resultLink);
                }

                var tooltip = default(SupportedWebBrowserToolTip);
                var webBrowser = default(WebBrowser);
                try
                {
                    if (isWebBrowserTooltipRequired)
                    {
                        double width = 0;
                        double height = 0;
                        // When WebBrowserSize.GetSize rejects the setting, the string "700;500" is
                        // parsed instead.
                        if (!WebBrowserSize.GetSize(sizeSettings, out width, out height))
                        {
                            WebBrowserSize.GetSize("700;500", out width, out height);
                        }
                        // A malformed link makes the Uri constructor throw. The catch then drops
                        // the tooltip, and the link is still built without a preview.
                        parentUri = new Uri(resultLink);
                        webBrowser = new WebBrowser();
                        HideScriptErrors(webBrowser);
                        webBrowser.Width = width;
                        webBrowser.Height = height;
                        tooltip = new SupportedWebBrowserToolTip() { Content = webBrowser };
                        tooltip.Loaded += new RoutedEventHandler(myToolTip_Loaded);
                    }
                }
                catch
                {
                    tooltip = null;
                }

                // The Tag carries the raw target that OnUrlClick opens. The underline stays hidden
                // until the mouse enters.
                var link = new Hyperlink(new Run(textForLink))
                {
                    Tag = parentLink,
                    TextDecorations = null, // underline is hidden now... MouseEnter/MouseLeave set it
                    ToolTip = tooltip
                };
                if (tooltip != null)
                {
                    // An int.MaxValue show duration keeps the preview open for as long as the
                    // pointer stays on the link.
                    ToolTipService.SetShowDuration(link, int.MaxValue);
                    tooltip.ParentUri = parentUri;
                }
                link.Click += new RoutedEventHandler(OnUrlClick);
                link.MouseEnter += new MouseEventHandler(link_MouseEnter);
                link.MouseLeave += new MouseEventHandler(link_MouseLeave);


                // CleanTextBlock calls DisposeWebBrowser for this TextBlock, so it must run before
                // the new browser is stored in webBrowsers under the same key.
                CleanTextBlock(text_block);
                var genericDataView = Utils.FindAncestor<GenericDataView>(text_block);
                if (genericDataView != null &&
                    webBrowser != null)
                {
                    genericDataView.webBrowsers[text_block] = webBrowser;
                }
                text_block.Inlines.Clear();
                text_block.Inlines.Add(link);
            }
            if (isMatch == false)
            {
                CleanTextBlock(text_block);
                text_block.Text = new_text;
            }
        }

        /// <summary>
        /// Detaches the click, hover and tooltip-load handlers from every Hyperlink inline. Removal
        /// with fresh delegates works because delegates to the same static method compare equal. It
        /// then asks the enclosing GenericDataView to dispose the browser kept for this TextBlock.
        /// </summary>
        public static void CleanTextBlock(TextBlock textBlock)
        {
            if (textBlock == null)
                return;

            if (textBlock.Inlines != null)
            {
                foreach (var block in textBlock.Inlines)
                {
                    var link = block as Hyperlink;
                    if (link != null)
                    {
                        link.Click -= new RoutedEventHandler(OnUrlClick);
                        link.MouseEnter -= new MouseEventHandler(link_MouseEnter);
                        link.MouseLeave -= new MouseEventHandler(link_MouseLeave);
                        var tooltip = link.ToolTip as SupportedWebBrowserToolTip;
                        if (tooltip != null)
                        {
                            tooltip.Loaded -= new RoutedEventHandler(myToolTip_Loaded);
                            // Clearing Content detaches the WebBrowser from the tooltip.
                            tooltip.Content = null;
                        }
                        link.ToolTip = null;
                    }
                }
            }
            var genericDataView = Utils.FindAncestor<GenericDataView>(textBlock);
            if (genericDataView != null)
            {
                genericDataView.DisposeWebBrowser(textBlock);
            }
        }

        /// <summary>
        /// The browser navigates only when its tooltip loads. It skips navigation when Source
        /// already equals the target, so reopening the tooltip does not reload the page.
        /// </summary>
        private static void myToolTip_Loaded(object sender, RoutedEventArgs e)
        {
            var toolTip = sender as SupportedWebBrowserToolTip;
            if (toolTip != null)
            {
                var web = toolTip.Content as WebBrowser;
                if (toolTip.ParentUri != null &&
                    web != null)
                {
                    if (web.Source != toolTip.ParentUri) // set url only if absent 
                    {
                        web.Navigate(toolTip.ParentUri);
                    }
                }
            }
        }

        /// <summary>
        /// Hover shows the underline that the link is created without; MouseLeave removes it again.
        /// </summary>
        private static void link_MouseEnter(object sender, MouseEventArgs e)
        {
            var link = sender as Hyperlink;
            if (link != null)
            {
                link.TextDecorations = System.Windows.TextDecorations.Underline;
            }
        }

        private static void link_MouseLeave(object sender, MouseEventArgs e)
        {
            var link = sender as Hyperlink;
            if (link != null)
            {
                link.TextDecorations = null;
            }
        }

        private static void OnUrlClick(object sender, RoutedEventArgs e)
        {
            var link = sender as Hyperlink;
            if (link != null)
            {
                string url = link.Tag as string;
                Uri checkedUri;
                if (url != null &&
                    (!Uri.TryCreate(url, UriKind.Absolute, out checkedUri) ||
                     checkedUri.IsFile || checkedUri.IsUnc ||
                     (checkedUri.Scheme != Uri.UriSchemeHttp && checkedUri.Scheme != Uri.UriSchemeHttps)))
                {
                    // only open as a web address, never as a local program, file or other protocol handler
                    url = string.Format("{0}://{1}", Uri.UriSchemeHttp, url);
                }
                // Process.Start runs on a background thread, off the UI thread. Any failure is
                // logged as a warning through the container's ILogger instead of propagating.
                new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                                                                             {
                                                                                 try
                                                                                 {
                                                                                     Process.Start(url);
                                                                                 }
                                                                                 catch (Exception err)
                                                                                 {
                                                                                     var logger = ContainerAccessPoint.Container.Resolve<ILogger>();
                                                                                     logger.Warn("Cannot browse '" + url + "', Exception", err);
                                                                                 }
                                                                             })) { IsBackground = true }.Start();
            }
        }
    }
}
