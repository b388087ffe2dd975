/*
 * Paints a flat, borderless button with rounded corners. CreateRoundPath builds the outline from
 * the current Width, Height and RoundRadius. OnPaint makes that outline the control's Region, then
 * draws four layers inside it in order: the background colour, any background image, the border
 * and the centred text. The image is clipped to the outline and placed by CalculateImageBounds,
 * which uses ScaleImageSize for Zoom layout. Both property setters call Refresh so the next paint
 * uses the new value, and OnSizeChanged sets the Region again whenever the size changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LabStocks
{
    /// <summary>
    /// 圆角按钮
    /// </summary>
    public class RoundButton : Button
    {
        private bool _isRoundCorner = true;
        private int _roundRadius = 12;

        /// <summary>
        /// 构造
        /// </summary>
        public RoundButton()
        {
            // 设计平面样式为取消
            FlatStyle = FlatStyle.Flat;
            // 设置边框大小为0
            FlatAppearance.BorderSize = 0;
        }

        /// <summary>
        /// 是否圆角
        /// </summary>
        [Description("是否圆角"), Category("自定义")]
        public virtual bool IsRoundCorner
        {
            get
            {
                return _isRoundCorner;
            }
            set
            {
                _isRoundCorner = value;
                Refresh();
            }
        }

        /// <summary>
        /// 圆角半径
        /// </summary>
        [Description("圆角半径"), Category("自定义")]
        public virtual int RoundRadius
        {
            get
            {
                return _roundRadius;
            }
            set
            {
                // Values below 1 are clamped to 1, so 0 or -5 both become 1.
                _roundRadius = Math.Max(1, value);
                Refresh();
            }
        }

        /// <summary>
        /// 画控件
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            var graph = pevent.Graphics;
            graph.SmoothingMode = SmoothingMode.AntiAlias;               // 抗锯齿
            // A new path is built on every paint and disposed only after the border is drawn,
            // because the fill, the image clip and the border all reuse it.
            var path = CreateRoundPath();
            var oldRegion = this.Region;
            this.Region = new Region(path);
            // Each paint assigns a new Region, so the one it replaces is disposed here.
            oldRegion?.Dispose();

            // 背景色
            using (SolidBrush brush = new SolidBrush(BackColor))
            {
                graph.FillPath(brush, path);
            }

            // 前景图
            if (BackgroundImage != null)
            {
                var bounds = CalculateImageBounds(BackgroundImage.Size, ClientRectangle, BackgroundImageLayout); // 裁剪矩形

                using (var path2 = new GraphicsPath())
                {
                    // Copies the outline into a separate path so the Region built for the clip
                    // owns its own geometry.
                    path2.AddPath(path, true);
                    var region = new Region(path2);

                    graph.SetClip(region, CombineMode.Intersect);            // 剪辑相交
                    graph.DrawImage(BackgroundImage, bounds);                // 画图
                    // The clip is removed before the border and text are drawn, so neither is
                    // limited by the image clip.
                    graph.ResetClip();
                    region.Dispose();
                }
            }

            // 边框
            using (Pen pen = new Pen(FlatAppearance.BorderColor, FlatAppearance.BorderSize))
            {
                graph.DrawPath(pen, path);
            }
            path.Dispose();

            // 文本也得自己画
            TextRenderer.DrawText(graph, Text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
        }

        /// <summary>
        /// Under Mono a region set while painting clips only the paints after it, so the region is
        /// also given when the size is set, and the first paint is already round.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.Region = new Region(CreateRoundPath());
        }

        private GraphicsPath CreateRoundPath()
        {
            int radius = RoundRadius;

            int width = this.Width, height = this.Height;
            //边界圆角 
            var path = new GraphicsPath();
            // RoundRadius is used as the width and height of each corner's ellipse, so 12 gives a
            // 12x12 box and an arc of radius 6. The arcs run clockwise from the top-left corner,
            // and the straight edges join them.
            path.AddArc(0, 0, radius, radius, 180, 90);                  // 左上角的弧   
            path.AddArc(width - radius, 0, radius, radius, 270, 90);     // 右上角的弧   
            path.AddArc(width - radius, height - radius, radius, radius, 0, 90);  // 右下角的弧  
            path.AddArc(0, height - radius, radius, radius, 90, 90);     // 左下角的弧   
            // Closed explicitly: libgdiplus (Mono) clips to nothing with a region from an open path.
            path.CloseFigure();
            return path;
        }

        private Rectangle CalculateImageBounds(Size imageSize, Rectangle bounds, ImageLayout layout)
        {
            switch (layout)
            {
                // Stretch fills the whole client rectangle, and so does any other layout through
                // the default case.
                case ImageLayout.Stretch: return bounds;                         // 拉长
                case ImageLayout.Zoom:
                    {
                        // Zoom keeps the aspect ratio and centres the image. For example, a
                        // 200x100 image in a 100x100 area scales by 0.5 to 100x50 and is placed at
                        // y + 25.
                        var newImageSize = ScaleImageSize(imageSize, bounds.Size);           // 缩放
                        return new Rectangle(
                            bounds.X + (bounds.Width - newImageSize.Width) / 2,
                            bounds.Y + (bounds.Height - newImageSize.Height) / 2,
                            newImageSize.Width, newImageSize.Height);                           // 中间
                    }
                case ImageLayout.Center:
                    {
                        // An image larger than the area gets negative offsets; for example, width
                        // 150 in 100 starts at x - 25, and the clip trims the overflow.
                        return new Rectangle(
                            bounds.X + (bounds.Width - imageSize.Width) / 2,
                            bounds.Y + (bounds.Height - imageSize.Height) / 2,
                            imageSize.Width, imageSize.Height);                                 // 中间
                    }
                default: return bounds;                                          // 默认拉伸填充满
            }
        }

        private Size ScaleImageSize(Size imageSize, Size containerSize)
        {
            float widthRatio = (float)containerSize.Width / imageSize.Width;
            float heightRatio = (float)containerSize.Height / imageSize.Height;
            // The smaller ratio keeps the whole image inside the container.
            float scaleRatio = Math.Min(widthRatio, heightRatio);
            // Results are truncated toward zero, so a scaled width of 99.7 becomes 99.
            return new Size((int)(imageSize.Width * scaleRatio), (int)(imageSize.Height * scaleRatio));
        }
    }
}
