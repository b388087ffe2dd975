/*
 * Shows a set of part slots as a grid of zoomed picture boxes, each showing either a part image or
 * an empty image loaded from file. Initialize stores the paths and layout, rebuilds one picture
 * box per slot showing the part image, then calls Rearrange to split the control into equal cells.
 * Add and Remove swap one slot's image by index and dispose the image they replace; until
 * Initialize runs, the list is empty and both do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LabStocks
{
    public class PartSlot : UserControl
    {
        /// <summary>
        /// Calling this again rebuilds everything: earlier boxes and their images are disposed and
        /// detached before new ones are made.
        /// </summary>
        public void Initialize(string strEmptyImageFile, string strPartImageFile, int rows, int count)
        {
            m_strPartImageFile = strPartImageFile;
            m_strEmptyImageFile = strEmptyImageFile;
            m_nSlotCount = count;
            // Clamped to at least 1 so Rearrange never divides by zero rows.
            m_nRows = Math.Max(1, rows);
            // Create Pictures
            foreach (PictureBox old in m_lstPicture)
            {
                old.Image?.Dispose();
                old.Dispose();
            }
            this.Controls.Clear();
            m_lstPicture.Clear();
            for (int i = 0; i < m_nSlotCount; i++)
            {
                PictureBox pic = new PictureBox();
                pic.SizeMode = PictureBoxSizeMode.Zoom;
                // Each box loads its own copy of the file, so disposing one slot's image leaves
                // the others intact.
                pic.Image = Image.FromFile(m_strPartImageFile);
                Controls.Add(pic);
                m_lstPicture.Add(pic);
            }
            // Arrange
            Rearrange();
        }

        /// <summary>
        /// Indexed by slot number; Rearrange fills rows left to right, top to bottom.
        /// </summary>
        public List<PictureBox> m_lstPicture = new List<PictureBox>();
        public int m_nSlotCount = 10;
        public string m_strPartImageFile = "";
        public string m_strEmptyImageFile = "";
        public int m_nRows = 2;

        private IContainer components = null;

        public PartSlot()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cells come from the current Width and Height, so call again after resizing; integer
        /// division leaves leftover pixels empty at the right and bottom.
        /// </summary>
        public void Rearrange()
        {
            int nCounter = 0;
            // Rounded up so every slot gets a place: 10 slots in 3 rows give 4 columns, and the
            // last row holds 2. Fewer slots than rows keep nCols at 0.
            int nCols = m_nSlotCount < m_nRows ? 0 : (m_nSlotCount + m_nRows - 1) / m_nRows;
            if (nCols > 0)
            {
                for (int y = 0; y < m_nRows; y++)
                {
                    for (int x = 0; x < nCols; x++)
                    {
                        if (nCounter >= m_nSlotCount) break;
                        m_lstPicture[nCounter].Left = Width / nCols * x;
                        m_lstPicture[nCounter].Top = Height / m_nRows * y;
                        m_lstPicture[nCounter].Width = Width / nCols;
                        m_lstPicture[nCounter].Height = Height / m_nRows;
                        nCounter++;
                    }
                }
            }
            else
            {
                // Fewer slots than rows share one full-height row, e.g. 3 slots across 546 pixels
                // get 182 each; zero slots skip the loop.
                for (int i = 0; i < m_nSlotCount; i++)
                {
                    m_lstPicture[i].Left = Width / m_nSlotCount * i;
                    m_lstPicture[i].Top = 0;
                    m_lstPicture[i].Width = Width / m_nSlotCount;
                    m_lstPicture[i].Height = Height;
                }
            }
        }

        public void Remove(int nIndex)
        {
            if (nIndex < 0 || nIndex >= m_lstPicture.Count)
                return;
            // The old image is disposed only after the new one is set, so the box never holds a
            // disposed image; if loading fails, the old image stays.
            Image old = m_lstPicture[nIndex].Image;
            m_lstPicture[nIndex].Image = Image.FromFile(m_strEmptyImageFile);
            old?.Dispose();
        }

        public void Add(int nIndex)
        {
            if (nIndex < 0 || nIndex >= m_lstPicture.Count)
                return;
            Image old = m_lstPicture[nIndex].Image;
            m_lstPicture[nIndex].Image = Image.FromFile(m_strPartImageFile);
            old?.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(9F, 18F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "PartSlot";
            this.Size = new Size(546, 441);
            this.ResumeLayout(false);
        }
    }
}
