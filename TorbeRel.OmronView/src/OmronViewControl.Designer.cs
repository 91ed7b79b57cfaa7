using Omron.FQ_Control;
namespace TorbeRel.OmronView
{
    partial class OmronViewControl
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.imageWindow1 = new ImageWindow();
            this.crossHairsControl1 = new TorbeRel.OmronView.CrossHairsControl();
            this.SuspendLayout();
            this.imageWindow1.ConnectCoreRAComponent = null;
            this.imageWindow1.Enabled = false;
            this.imageWindow1.FollowFlow = 1;
            this.imageWindow1.Font = new System.Drawing.Font("MS Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.imageWindow1.ImageOrigin = new System.Drawing.Point(0, 0);
            this.imageWindow1.ImageVisible = 1;
            this.imageWindow1.ItemKind = ITEM_KIND.TOTAL;
            this.imageWindow1.ItemNo = 0;
            this.imageWindow1.Location = new System.Drawing.Point(0, 0 + OmronViewControl.ImageWndOffsetY);
            this.imageWindow1.Magnification = 1;
            this.imageWindow1.Margin = new System.Windows.Forms.Padding(0);
            this.imageWindow1.Name = "imageWindow1";
            this.imageWindow1.Size = new System.Drawing.Size(752, 480 - OmronViewControl.ImageWndOffsetY);
            this.imageWindow1.SubNo = 0;
            this.imageWindow1.TabIndex = 0;
            this.imageWindow1.UpdateImageRun = UPDATE_IMAGE_RUN.ONOFF_SWITCHING;
            this.imageWindow1.UpdateImageSetup = UPDATE_IMAGE_SETUP.TO_SWITCHING_RUN;
            this.imageWindow1.WindowNo = 0;
            // 
            // crossHairsControl1
            // 
            this.crossHairsControl1.CircleLineThickness = 1;
            this.crossHairsControl1.CircleRadius = 15;
            this.crossHairsControl1.CircleVisible = false;
            this.crossHairsControl1.CrossColor = System.Drawing.Color.Red;
            this.crossHairsControl1.CrossLineLength = 80;
            this.crossHairsControl1.CrossLineThickness = 1;
            this.crossHairsControl1.CrossVisible = true;
            this.crossHairsControl1.Location = new System.Drawing.Point(0, 0);
            this.crossHairsControl1.Margin = new System.Windows.Forms.Padding(0);
            this.crossHairsControl1.Name = "crossHairsControl1";
            this.crossHairsControl1.RectangleLineThickness = 1;
            this.crossHairsControl1.RectangleVisible = false;
            this.crossHairsControl1.RectangleWidth = 15;
            this.crossHairsControl1.Size = new System.Drawing.Size(752, 480);
            this.crossHairsControl1.TabIndex = 1;
            this.crossHairsControl1.TabStop = false;
            // 
            // OmronViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.crossHairsControl1);
            this.Controls.Add(this.imageWindow1);
            this.Enabled = false;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "OmronViewControl";
            this.Size = new System.Drawing.Size(752, 480);
            this.ResumeLayout(false);

        }

        #endregion

        private ImageWindow imageWindow1;
        private CrossHairsControl crossHairsControl1;
    }
}
