/*
 * A borderless, topmost WinForms dialog that shows ClickOnce download progress for the current
 * ApplicationDeployment. Create subscribes either to the file-group download events or to the
 * whole-update events, chosen by ForFileGroup, and Destroy removes the same pair, so ForFileGroup
 * and Model must keep their values between the two calls. Handlers move to the UI thread, then set
 * the bar through GetProgressValue and fill the labels. With ForFileGroup and a positive
 * AccumulatorScale, successive groups add up on one bar.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Update
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Microsoft.Practices.Unity;
    using System.Deployment.Application;

    public class UpdateProgressBarForm : System.Windows.Forms.Form, IUpdateProgressBarWindow, Torravan.Desktop.Infrastructure.IView
    {
        public delegate void OnDisconnectHandler(System.Object o);

        readonly IUnityContainer container;

        /// <summary>
        /// Set from ApplicationDeployment.CurrentDeployment in the constructor, which throws when
        /// the process was not deployed by ClickOnce; Model can replace it.
        /// </summary>
        System.Deployment.Application.ApplicationDeployment applicationDeployment;

        double accumulatorScale;
        /// <summary>
        /// Base for the current group: the bar value reached before this group's first event.
        /// </summary>
        int accumulatorCurrentValue;
        /// <summary>
        /// Last value returned in file-group mode; it becomes the base when the group name changes.
        /// </summary>
        int accumulatorValue;
        string downloadStatusFormatText = "";
        string currentGroup = "";

        System.ComponentModel.IContainer components;
        System.Windows.Forms.Label labelUpdateInProgress;
        System.Windows.Forms.ProgressBar progressBarMain;
        System.Windows.Forms.Label labelDownloadStatus;
        System.Windows.Forms.Label labelDownload;

        public UpdateProgressBarForm(IUnityContainer container)
        {
            this.container = container;
            InitializeComponent();
            applicationDeployment = ApplicationDeployment.CurrentDeployment;
            // Falls back to the built-in format when translation returns null; the placeholders
            // are KB completed, KB total and percentage, and the D specifier works because all
            // three are integers.
            downloadStatusFormatText = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("Windows.Update.DownloadStatus", "Text") ?? "{0:D}K out of {1:D}K downloaded - {2:D}% complete";
        }

        public object Context { get; set; }

        public void Create()
        {
            if (ForFileGroup)
            {
                applicationDeployment.DownloadFileGroupProgressChanged += new DeploymentProgressChangedEventHandler(applicationDeployment_UpdateProgressChanged);
                applicationDeployment.DownloadFileGroupCompleted += new DownloadFileGroupCompletedEventHandler(applicationDeployment_DownloadFileGroupCompleted);
            }
            else
            {
                applicationDeployment.UpdateProgressChanged += new DeploymentProgressChangedEventHandler(applicationDeployment_UpdateProgressChanged);
                applicationDeployment.UpdateCompleted += new AsyncCompletedEventHandler(applicationDeployment_UpdateCompleted);
            }
        }

        public void Destroy()
        {
            if (ForFileGroup)
            {
                applicationDeployment.DownloadFileGroupProgressChanged -= new DeploymentProgressChangedEventHandler(applicationDeployment_UpdateProgressChanged);
                applicationDeployment.DownloadFileGroupCompleted -= new DownloadFileGroupCompletedEventHandler(applicationDeployment_DownloadFileGroupCompleted);
            }
            else
            {
                applicationDeployment.UpdateProgressChanged -= new DeploymentProgressChangedEventHandler(applicationDeployment_UpdateProgressChanged);
                applicationDeployment.UpdateCompleted -= new AsyncCompletedEventHandler(applicationDeployment_UpdateCompleted);
            }
        }

        public System.Deployment.Application.ApplicationDeployment Model
        {
            get { return this.applicationDeployment; }
            set { this.applicationDeployment = value; }
        }

        public bool ForFileGroup { get; set; }
        public double AccumulatorScale
        {
            get { return accumulatorScale; }
            // A new scale resets the base to 0; assigning the current value leaves accumulated
            // progress alone.
            set
            {
                if (accumulatorScale != value)
                {
                    accumulatorScale = value;
                    accumulatorCurrentValue = 0;
                }
            }
        }


        /// <summary>
        /// With scale 0.25 and groups A then B: A at 40% gives 0 + 10 = 10, A's completion gives
        /// 25, B's first event makes 25 the base, so B at 40% shows 35. Results are clamped to
        /// 0..100. Outside file-group mode, or with a scale of 0 or less, the percentage is only
        /// clamped.
        /// </summary>
        private int GetProgressValue(int progressPercentage, string group)
        {
            if (ForFileGroup && accumulatorScale > 0)
            {
                if (group != currentGroup)
                {
                    accumulatorCurrentValue = accumulatorValue;
                    currentGroup = group;
                }
                
                accumulatorValue = accumulatorCurrentValue + (int)(accumulatorScale * progressPercentage);
                accumulatorValue = Math.Max(0, Math.Min(accumulatorValue, 100));

                return accumulatorValue;
            }
            else
            {
                return Math.Max(0, Math.Min(progressPercentage, 100));
            }
        }


        void applicationDeployment_UpdateProgressChanged(object sender, DeploymentProgressChangedEventArgs e)
        {
            // When raised off the form's thread, the handler re-posts itself with BeginInvoke and
            // returns, so controls are touched only on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new DeploymentProgressChangedEventHandler(applicationDeployment_UpdateProgressChanged), new object[] { sender, e });
                return;
            }

            progressBarMain.Value = GetProgressValue(e.ProgressPercentage, e.Group);
            // The bar may show accumulated progress while this text shows the group's own bytes
            // and percentage; byte counts are integer-divided by 1024, so 1536000 of 3072000 bytes
            // at 50% reads "1500K out of 3000K downloaded - 50% complete" with the default format.
            labelDownloadStatus.Text = string.Format(downloadStatusFormatText,
                e.BytesCompleted / 1024, e.BytesTotal / 1024, e.ProgressPercentage);

            if (e.Group != null)
            {
                labelDownload.Text = e.Group;
            }
            else
            {
                labelDownload.Text = "";
            }
        }

        void applicationDeployment_UpdateCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new AsyncCompletedEventHandler(applicationDeployment_UpdateCompleted), new object[] { sender, e });
                return;
            }

            progressBarMain.Value = 100;
        }

        void applicationDeployment_DownloadFileGroupCompleted(object sender, DownloadFileGroupCompletedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DownloadFileGroupCompletedEventHandler(applicationDeployment_DownloadFileGroupCompleted), new object[] { sender, e });
                return;
            }

            // Passing 100 gives the group its full scaled share, which the next group's first
            // event then adopts as its base.
            progressBarMain.Value = GetProgressValue(100, e.Group);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            this.labelUpdateInProgress = new System.Windows.Forms.Label();
            this.progressBarMain = new System.Windows.Forms.ProgressBar();
            this.labelDownloadStatus = new System.Windows.Forms.Label();
            this.labelDownload = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // labelUpdateInProgress
            this.labelUpdateInProgress.Location = new System.Drawing.Point(12, 9);
            this.labelUpdateInProgress.Name = "labelUpdateInProgress";
            this.labelUpdateInProgress.Size = new System.Drawing.Size(111, 13);
            this.labelUpdateInProgress.TabIndex = 0;
            this.labelUpdateInProgress.Text = "Update in progress";
            this.labelUpdateInProgress.UseMnemonic = false;
            this.labelUpdateInProgress.UseWaitCursor = true;
            // progressBarMain
            this.progressBarMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
            this.progressBarMain.Location = new System.Drawing.Point(12, 49);
            this.progressBarMain.MarqueeAnimationSpeed = 0;
            this.progressBarMain.Name = "progressBarMain";
            this.progressBarMain.Size = new System.Drawing.Size(349, 23);
            this.progressBarMain.TabIndex = 1;
            this.progressBarMain.UseWaitCursor = true;
            // labelDownloadStatus
            this.labelDownloadStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
            this.labelDownloadStatus.Location = new System.Drawing.Point(12, 25);
            this.labelDownloadStatus.Name = "labelDownloadStatus";
            this.labelDownloadStatus.Size = new System.Drawing.Size(349, 13);
            this.labelDownloadStatus.TabIndex = 2;
            this.labelDownloadStatus.UseMnemonic = false;
            this.labelDownloadStatus.UseWaitCursor = true;
            // labelDownload
            this.labelDownload.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
            this.labelDownload.Location = new System.Drawing.Point(129, 9);
            this.labelDownload.Name = "labelDownload";
            this.labelDownload.Size = new System.Drawing.Size(232, 13);
            this.labelDownload.TabIndex = 3;
            this.labelDownload.UseMnemonic = false;
            this.labelDownload.UseWaitCursor = true;
            // UpdateProgressBarForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(373, 84);
            this.ControlBox = false;
            this.Controls.Add(this.labelDownload);
            this.Controls.Add(this.labelDownloadStatus);
            this.Controls.Add(this.progressBarMain);
            this.Controls.Add(this.labelUpdateInProgress);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UpdateProgressBarForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update in Progress...";
            this.TopMost = true;
            this.UseWaitCursor = true;
            this.ResumeLayout(false);

        }
    }
}
