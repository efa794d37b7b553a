namespace FFEDIT_Sub
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.txtInput = new System.Windows.Forms.TextBox();
            this.txtOutput = new System.Windows.Forms.TextBox();
            this.rbCompress = new System.Windows.Forms.RadioButton();
            this.rbUncompress = new System.Windows.Forms.RadioButton();
            this.btnConvert = new System.Windows.Forms.Button();
            this.lblResult = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtInput
            // 
            this.txtInput.Location = new System.Drawing.Point(12, 12);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(360, 20);
            this.txtInput.TabIndex = 0;
            // 
            // txtOutput
            // 
            this.txtOutput.Location = new System.Drawing.Point(12, 38);
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.Size = new System.Drawing.Size(360, 20);
            this.txtOutput.TabIndex = 1;
            // 
            // rbCompress
            // 
            this.rbCompress.AutoSize = true;
            this.rbCompress.Checked = true;
            this.rbCompress.Location = new System.Drawing.Point(12, 64);
            this.rbCompress.Name = "rbCompress";
            this.rbCompress.Size = new System.Drawing.Size(71, 17);
            this.rbCompress.TabIndex = 2;
            this.rbCompress.TabStop = true;
            this.rbCompress.Text = "Compress";
            this.rbCompress.UseVisualStyleBackColor = true;
            // 
            // rbUncompress
            // 
            this.rbUncompress.AutoSize = true;
            this.rbUncompress.Location = new System.Drawing.Point(100, 64);
            this.rbUncompress.Name = "rbUncompress";
            this.rbUncompress.Size = new System.Drawing.Size(83, 17);
            this.rbUncompress.TabIndex = 3;
            this.rbUncompress.Text = "Uncompress";
            this.rbUncompress.UseVisualStyleBackColor = true;
            // 
            // btnConvert
            // 
            this.btnConvert.Location = new System.Drawing.Point(297, 61);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(75, 23);
            this.btnConvert.TabIndex = 4;
            this.btnConvert.Text = "Convert";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Location = new System.Drawing.Point(12, 92);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(0, 13);
            this.lblResult.TabIndex = 5;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 114);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.txtOutput);
            this.Controls.Add(this.rbCompress);
            this.Controls.Add(this.rbUncompress);
            this.Controls.Add(this.btnConvert);
            this.Controls.Add(this.lblResult);
            this.Name = "Form1";
            this.Text = "FFEDIT_Sub";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.TextBox txtInput;
        internal System.Windows.Forms.TextBox txtOutput;
        internal System.Windows.Forms.RadioButton rbCompress;
        internal System.Windows.Forms.RadioButton rbUncompress;
        internal System.Windows.Forms.Button btnConvert;
        internal System.Windows.Forms.Label lblResult;
    }
}
