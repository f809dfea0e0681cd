namespace System.Windows.Forms
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Item of ComboBoxEx: text drawn with an icon at an indent, in its own colour and weight.
    /// </summary>
    public class ComboBoxExItem
    {
        private int _Retract;
        private string _Text;
        private string _Value;
        private int _ImageIndex;
        private object _Tag;
        private Color _ForeColor = Color.FromKnownColor(KnownColor.Transparent);
        private bool _Mark;

        /// <summary>
        /// retract is the indent in pixels; imageIndex -1 draws no icon.
        /// </summary>
        public ComboBoxExItem(int retract, string text, string value, int imageIndex, object tag)
        {
            this._Retract = retract;
            this._Text = text;
            this._Value = value;
            this._ImageIndex = imageIndex;
            this._Tag = tag;
        }

        public int Retract
        {
            get
            {
                return this._Retract;
            }
        }

        public string Text
        {
            get
            {
                return this._Text;
            }
        }

        public int ImageIndex
        {
            get
            {
                return this._ImageIndex;
            }
        }

        public object Tag
        {
            get
            {
                return this._Tag;
            }
        }

        /// <summary>
        /// Transparent means the combo box's own colour.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return this._ForeColor;
            }
            set
            {
                this._ForeColor = value;
            }
        }

        /// <summary>
        /// Draws the text in bold.
        /// </summary>
        public bool Mark
        {
            get
            {
                return this._Mark;
            }
            set
            {
                this._Mark = value;
            }
        }

        /// <summary>
        /// The value, which the combo box's edit area shows once the item is picked.
        /// </summary>
        public override string ToString()
        {
            return this._Value;
        }
    }
}
