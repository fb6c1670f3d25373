/*
 * Paints tree-column cells. The owning row is cast to a TreeGridNode, and its level sets an indent
 * followed by the glyph column, the node image and the text. Painting widens the left padding of a
 * copied style so the base cell draws the text past them, then draws the image and glyph on top. A
 * mouse down in the glyph column toggles the node.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SMUIBaseLib
{
    /// <summary>
    /// The cell of a tree column: its text is indented by the node's level and preceded by the
    /// expand/collapse glyph and the node's image. A click on the glyph expands or collapses.
    /// </summary>
    public class TreeGridCell : DataGridViewTextBoxCell
    {
        internal const int INDENT_WIDTH = 16;
        internal const int GLYPH_SIZE = 8;
        private Padding _previousPadding;
        private bool _paddingSaved;

        public TreeGridNode OwningNode
        {
            get { return OwningRow as TreeGridNode; }
        }

        /// <summary>Left edge, within the cell, of the glyph column of this node's level.</summary>
        protected int GlyphMargin
        {
            get
            {
                TreeGridNode node = OwningNode;
                int level = node == null ? 1 : Math.Max(1, node.Level);
                // Example: level 3 gives (3-1)*16+2 = 34; a missing node or a level below 1 counts
                // as level 1, giving 2.
                return (level - 1) * INDENT_WIDTH + 2;
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            TreeGridNode node = OwningNode;
            if (node == null)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            Image image = node.Image;
            int glyphLeft = GlyphMargin;
            // Example: level 2 with a 16-pixel image gives 18 + 16 + 18 = 52.
            int textLeft = glyphLeft + INDENT_WIDTH + (image != null ? image.Width + 2 : 0);

            // The text is pushed right by the indent, the glyph and the image.
            if (!_paddingSaved)
            {
                // Captured on the first paint only, so every later paint reuses that top, right
                // and bottom padding and ignores later changes to the style's padding.
                _previousPadding = cellStyle.Padding;
                _paddingSaved = true;
            }
            // A copy is changed so the style object passed in keeps its own padding.
            DataGridViewCellStyle style = new DataGridViewCellStyle(cellStyle);
            style.Padding = new Padding(textLeft, _previousPadding.Top, _previousPadding.Right, _previousPadding.Bottom);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, style, advancedBorderStyle, paintParts);

            if (image != null)
            {
                int top = cellBounds.Top + (cellBounds.Height - image.Height) / 2;
                graphics.DrawImage(image, new Rectangle(cellBounds.Left + glyphLeft + INDENT_WIDTH, top, image.Width, image.Height));
            }

            if (node.HasChildren)
            {
                // The 8-pixel box starts 2 pixels into the glyph column and is centred vertically
                // in the cell.
                Rectangle glyph = new Rectangle(cellBounds.Left + glyphLeft + 2, cellBounds.Top + (cellBounds.Height - GLYPH_SIZE) / 2, GLYPH_SIZE, GLYPH_SIZE);
                graphics.FillRectangle(Brushes.White, glyph);
                graphics.DrawRectangle(Pens.Gray, glyph);
                int middleY = glyph.Top + GLYPH_SIZE / 2;
                int middleX = glyph.Left + GLYPH_SIZE / 2;
                graphics.DrawLine(Pens.Black, glyph.Left + 2, middleY, glyph.Right - 2, middleY);
                // A minus is always drawn for a node with children; the vertical stroke that turns
                // it into a plus is added only while collapsed.
                if (!node.IsExpanded)
                    graphics.DrawLine(Pens.Black, middleX, glyph.Top + 2, middleX, glyph.Bottom - 2);
            }
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            TreeGridNode node = OwningNode;
            int glyphLeft = GlyphMargin;
            // The hit area is the whole 16-pixel glyph column, wider than the drawn box; a toggle
            // returns before the base handler runs.
            if (node != null && node.HasChildren && e.X >= glyphLeft && e.X < glyphLeft + INDENT_WIDTH)
            {
                if (node.IsExpanded)
                    node.Collapse();
                else
                    node.Expand();
                return;
            }
            base.OnMouseDown(e);
        }
    }
}
