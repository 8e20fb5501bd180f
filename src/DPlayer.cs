/*
 * Player window. When Play is pressed it locks the project document, runs each moving part's
 * MotionThreadFunction on its own thread, and waits for all of them to finish. It then unlocks the
 * document and re-enables Play. Close only hides the form, so the same instance and its fields can
 * be shown again.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;


namespace MotionAddon
{
    public class DPlayer : System.Windows.Forms.Form
    {
        #region Constructor
        private System.Windows.Forms.Button Close;
        private System.Windows.Forms.Button Play;
        private System.Windows.Forms.Button Stop;
        private System.Windows.Forms.TrackBar Track;
        private System.Windows.Forms.Button DragLeft;
        private System.Windows.Forms.Button DragRight;
        private System.Windows.Forms.Label Frame;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button Pause;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPlayer));
            this.Close = new System.Windows.Forms.Button();
            this.Play = new System.Windows.Forms.Button();
            this.Stop = new System.Windows.Forms.Button();
            this.Track = new System.Windows.Forms.TrackBar();
            this.DragLeft = new System.Windows.Forms.Button();
            this.DragRight = new System.Windows.Forms.Button();
            this.Frame = new System.Windows.Forms.Label();
            this.Pause = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.Track)).BeginInit();
            this.SuspendLayout();
            // 
            // Close
            // 
            this.Close.Location = new System.Drawing.Point(12, 138);
            this.Close.Name = "Close";
            this.Close.Size = new System.Drawing.Size(199, 23);
            this.Close.TabIndex = 0;
            this.Close.Text = "Close";
            this.Close.UseVisualStyleBackColor = true;
            this.Close.Click += new System.EventHandler(this.Close_Click);
            // 
            // Play
            // 
            this.Play.Location = new System.Drawing.Point(12, 98);
            this.Play.Name = "Play";
            this.Play.Size = new System.Drawing.Size(54, 34);
            this.Play.TabIndex = 1;
            this.Play.Text = "Play";
            this.Play.UseVisualStyleBackColor = true;
            this.Play.Click += new System.EventHandler(this.Play_Click);
            // 
            // Stop
            // 
            this.Stop.Location = new System.Drawing.Point(157, 98);
            this.Stop.Name = "Stop";
            this.Stop.Size = new System.Drawing.Size(54, 34);
            this.Stop.TabIndex = 2;
            this.Stop.Text = "Stop";
            this.Stop.UseVisualStyleBackColor = true;
            // 
            // Track
            // 
            this.Track.Location = new System.Drawing.Point(12, 12);
            this.Track.Name = "Track";
            this.Track.Size = new System.Drawing.Size(199, 45);
            this.Track.TabIndex = 3;
            this.Track.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // DragLeft
            // 
            this.DragLeft.Image = ((System.Drawing.Image)(resources.GetObject("DragLeft.Image")));
            this.DragLeft.Location = new System.Drawing.Point(12, 52);
            this.DragLeft.Name = "DragLeft";
            this.DragLeft.Size = new System.Drawing.Size(40, 40);
            this.DragLeft.TabIndex = 4;
            this.DragLeft.UseVisualStyleBackColor = true;
            // 
            // DragRight
            // 
            this.DragRight.Image = ((System.Drawing.Image)(resources.GetObject("DragRight.Image")));
            this.DragRight.Location = new System.Drawing.Point(171, 52);
            this.DragRight.Name = "DragRight";
            this.DragRight.Size = new System.Drawing.Size(40, 40);
            this.DragRight.TabIndex = 5;
            this.DragRight.UseVisualStyleBackColor = true;
            // 
            // Frame
            // 
            this.Frame.AutoSize = true;
            this.Frame.Location = new System.Drawing.Point(70, 66);
            this.Frame.Name = "Frame";
            this.Frame.Size = new System.Drawing.Size(42, 13);
            this.Frame.TabIndex = 6;
            this.Frame.Text = "Frame :";
            // 
            // Pause
            // 
            this.Pause.Location = new System.Drawing.Point(87, 98);
            this.Pause.Name = "Pause";
            this.Pause.Size = new System.Drawing.Size(54, 34);
            this.Pause.TabIndex = 7;
            this.Pause.Text = "Pause";
            this.Pause.UseVisualStyleBackColor = true;
            // 
            // DPlayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(537, 317);
            this.ControlBox = false;
            this.Controls.Add(this.Pause);
            this.Controls.Add(this.Frame);
            this.Controls.Add(this.DragRight);
            this.Controls.Add(this.DragLeft);
            this.Controls.Add(this.Track);
            this.Controls.Add(this.Stop);
            this.Controls.Add(this.Play);
            this.Controls.Add(this.Close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MotionPlayer";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Player";
            this.Load += new System.EventHandler(this.MotionPlayer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Track)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

        public  DPlayer()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so ACMInterface.aACMExplorer must
        /// already be set when the form is created. The cast throws if that field holds a different
        /// type.
        /// </summary>
        ACMExplorer M_E = (ACMExplorer)(ACMInterface.aACMExplorer);
        /// <summary>
        /// Holds the Thread objects of the current run and is cleared at the start of each Play.
        /// </summary>
        ArrayList ThreadList = new ArrayList();
        
        private void ThreadTask()
        {
        }

        private void MotionPlayer_Load(object sender, System.EventArgs e)
        {
                 
        }

        private void Close_Click(object sender, System.EventArgs e)
        {
            // Hides instead of closing, so the form instance survives for the next time it is
            // shown.
            this.Hide();
        }

        private void Play_Click(object sender, System.EventArgs e)
        {
            // Disabled for the whole run so a second batch cannot start; it is re-enabled at the
            // end.
            Play.Enabled = false;
            // The lock is taken here and held until every thread has joined, so all part threads
            // do their work while the document is locked.
            DocumentLock docLock = ACMExplorer.ProjectDocument.LockDocument(); 
            try
            {
                ThreadList.Clear();

                // One thread per moving part; for example, three parts give three threads.
                foreach (classMovingPart aClassMovingPart in M_E.MovingPartsArray)
                {
                    ThreadList.Add(new System.Threading.Thread(new System.Threading.ThreadStart(aClassMovingPart.MotionThreadFunction)));
                }

                // Every thread is started before any is joined, so they run concurrently. Joining
                // inside this loop would run them one after another.
                foreach (object aObject in ThreadList)
                {
                    System.Threading.Thread aThread;
                    aThread = (System.Threading.Thread)aObject;
                    aThread.Start(); 
                }

                foreach (object aObject in ThreadList)
                {
                    System.Threading.Thread aThread;
                    aThread = (System.Threading.Thread)aObject;
                    aThread.Join();
                }
            }

            catch
            {
            }

            // Disposing releases the lock. It sits after the catch, so it also runs when starting
            // or joining a thread throws.
            docLock.Dispose();
            Play.Enabled = true;
        }
    }
}
