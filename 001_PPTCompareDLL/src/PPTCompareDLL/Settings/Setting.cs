/*
 * Loads comparison display settings from XML: a temp folder path with its auto-delete flag, and
 * one DataReader for each SettingData element. Each DataReader reads a name, description, default
 * flag, match rate, space marker strings and column order. It also builds a FontSetting and an
 * ImageSetting for each Add, Delete and Change style entry it finds, which other code, such as the
 * chart styling, reads back through properties. Absent values keep the defaults set on the fields.
 * ReadSettingXml adds to the list rather than replacing it, so reading twice keeps the entries
 * from both reads.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;

namespace PPTCompareDLL.Settings
{
    public class Setting
    {
        /// <summary>
        /// One named style set taken from a SettingData element; a new instance holds the field
        /// defaults until LoadSettingXml fills it.
        /// </summary>
        public class DataReader
        {
            private string _styleName= "";
            private string _description= "";
            private bool _isDefault;
            /// <summary>
            /// Value kept when the MatchRate attribute is missing or empty.
            /// </summary>
            private int _matchRate = 50;

            private string _spaceStrHalf="_";
            private string _spaceStrWide="＿";

            private bool _isNewColumnLeft = true;

            private FontSetting _fontAdd;
            private FontSetting _fontDelete;
            private FontSetting _fontChange;

            private ImageSetting _imageAdd;
            private ImageSetting _imageDelete;
            private ImageSetting _imageChange;

            /// <summary>
            /// A node that is not an element leaves every value at its default. All paths below are
            /// relative, so only children directly under the SettingData element are read.
            /// </summary>
            public void LoadSettingXml(XmlNode settingDataNode)
            {
                XmlElement setingEle = settingDataNode as XmlElement;
                if (setingEle != null)
                {
                    _styleName = setingEle.GetAttribute("Name");

                    XmlNode descriptionNode = setingEle.SelectSingleNode("Description");
                    if (descriptionNode != null)
                    {
                        _description = descriptionNode.InnerText;
                    }

                    string isDefault = setingEle.GetAttribute("IsDefault");
                    // Only the exact text "1" marks the default style; a missing attribute gives
                    // false.
                    if (isDefault == "1")
                    {
                        _isDefault = true;
                    }
                    else
                    {
                        _isDefault = false;
                    }

                    // A missing or empty attribute keeps 50, but text that does not parse, such as
                    // "high", makes TryParse set the value to 0.
                    string strMatchRate = setingEle.GetAttribute("MatchRate");
                    int intMatchRate = 50;
                    if (!string.IsNullOrEmpty(strMatchRate))
                    {
                        int.TryParse(strMatchRate, out intMatchRate);
                    }
                    _matchRate = intMatchRate;

                    // GetAttribute returns an empty string for a missing attribute, so a SpaceStr
                    // element without half or wide replaces that default with an empty string.
                    XmlElement SpaceStrNode = setingEle.SelectSingleNode("SpaceStr") as XmlElement;
                    if (SpaceStrNode != null)
                    {
                        _spaceStrHalf = SpaceStrNode.GetAttribute("half");
                        _spaceStrWide = SpaceStrNode.GetAttribute("wide");
                    }

                    XmlElement columnNode = setingEle.SelectSingleNode("Column") as XmlElement;
                    if (columnNode != null)
                    {
                        string isNewColumnLeft = columnNode.GetAttribute("IsNewColumnLeft");
                        // Only "0" sets IsNewColumnLeft to false; any other value, or a missing
                        // attribute, gives true.
                        if (isNewColumnLeft == "0")
                        {
                            _isNewColumnLeft = false;
                        }
                        else
                        {
                            _isNewColumnLeft = true;
                        }
                    }

                    // When the StyleData entry for a type is absent, the matching font or image
                    // property returns null.
                    XmlElement fontStyleAddEle = setingEle.SelectSingleNode("FontStyle/StyleData[@Type='Add']") as XmlElement;
                    if (fontStyleAddEle != null)
                    {
                        _fontAdd = new FontSetting(fontStyleAddEle);
                    }

                    XmlElement fontStyleDeleteEle = setingEle.SelectSingleNode("FontStyle/StyleData[@Type='Delete']") as XmlElement;
                    if (fontStyleDeleteEle != null)
                    {
                        _fontDelete = new FontSetting(fontStyleDeleteEle);
                    }

                    XmlElement fontStyleChangeEle = setingEle.SelectSingleNode("FontStyle/StyleData[@Type='Change']") as XmlElement;
                    if (fontStyleChangeEle != null)
                    {
                        _fontChange = new FontSetting(fontStyleChangeEle);
                    }

                    // The spaces around the equals sign make no difference to XPath, so this
                    // lookup matches the same way as the font lookups above.
                    XmlElement imageStyleAddEle = setingEle.SelectSingleNode("ImageStyle/StyleData[@Type = 'Add']") as XmlElement;
                    if (imageStyleAddEle != null)
                    {
                        _imageAdd = new ImageSetting(imageStyleAddEle);
                    }

                    XmlElement imageStyleDeleteEle = setingEle.SelectSingleNode("ImageStyle/StyleData[@Type = 'Delete']") as XmlElement;
                    if (imageStyleDeleteEle != null)
                    {
                        _imageDelete = new ImageSetting(imageStyleDeleteEle);
                    }

                    XmlElement imageStyleChangeEle = setingEle.SelectSingleNode("ImageStyle/StyleData[@Type = 'Change']") as XmlElement;
                    if (imageStyleChangeEle != null)
                    {
                        _imageChange = new ImageSetting(imageStyleChangeEle);
                    }
                }
            }

            public string StyleName
            {
                get { return _styleName; }
            }

            public string Description
            {
                get { return _description; }
            }

            public bool IsDefault
            {
                get
                {
                    return _isDefault;
                }
                // IsDefault is the only value in DataReader that can be changed after loading.
                set
                {
                    _isDefault = value;
                }

            }

            public bool IsNewColumnLeft
            {
                get
                {
                    return _isNewColumnLeft;
                }
            }

            public int MatchRate
            {
                get
                {
                    return _matchRate;
                }
            }

            public string SpaceStr_half
            {
                get { return _spaceStrHalf; }
            }

            public string SpaceStr_wide
            {
                get { return _spaceStrWide; }
            }

            public FontSetting AddFont
            {
                get
                {
                    return _fontAdd;
                }
            }

            public FontSetting DeleteFont
            {
                get
                {
                    return _fontDelete;
                }
            }

            public FontSetting ChangeFont
            {
                get
                {
                    return _fontChange;
                }
            }

            /// <summary>
            /// AddImage, DeleteImage and ChangeImage are what SetDiffStyleForGraph receives for a
            /// chart that was added, deleted and changed, resized or moved.
            /// </summary>
            public ImageSetting AddImage
            {
                get
                {
                    return _imageAdd;
                }
            }

            public ImageSetting DeleteImage
            {
                get
                {
                    return _imageDelete;
                }
            }

            public ImageSetting ChangeImage
            {
                get
                {
                    return _imageChange;
                }
            }
        }

        //----------------------------------------------------------------

        public class FontSetting
        {
            private string _fontName = "";
            private double _fontSize;
            private bool _isBold;
            private bool _isItalic;
            private bool _isUnderline;
            private string _text = "";
            private bool _isUseColor;
            private System.Drawing.Color _fontColor = Color.Black;

            /// <summary>
            /// Reads font formatting for one kind of difference from the child elements of a
            /// StyleData node; each absent child keeps the default of its field.
            /// </summary>
            public FontSetting(XmlNode styleDataNode)
            {
                XmlNode fontNameNode = styleDataNode.SelectSingleNode("FontName");
                if (fontNameNode != null)
                {
                    _fontName = fontNameNode.InnerText;
                }

                XmlNode fontSizeNode = styleDataNode.SelectSingleNode("FontSize");
                if (fontSizeNode != null)
                {
                    // Text that does not parse sets the size to 0.
                    double.TryParse(fontSizeNode.InnerText, out _fontSize);
                }

                XmlNode isBoldNode = styleDataNode.SelectSingleNode("IsBold");
                if (isBoldNode != null)
                {
                    // Here and for italic and underline, any text other than "0", including an
                    // empty element, turns the flag on.
                    if (isBoldNode.InnerText != "0")
                    {
                        _isBold = true;
                    }
                    else
                    {
                        _isBold = false;
                    }
                }

                XmlNode isItalicNode = styleDataNode.SelectSingleNode("IsItalic");
                if (isItalicNode != null)
                {
                    if (isItalicNode.InnerText != "0")
                    {
                        _isItalic = true;
                    }
                    else
                    {
                        _isItalic = false;
                    }
                }

                XmlNode isUnderlineNode = styleDataNode.SelectSingleNode("IsUnderline");
                if (isUnderlineNode != null)
                {
                    if (isUnderlineNode.InnerText != "0")
                    {
                        _isUnderline = true;
                    }
                    else
                    {
                        _isUnderline = false;
                    }
                }

                XmlNode textNode = styleDataNode.SelectSingleNode("Text");
                if (textNode != null)
                {
                    _text = textNode.InnerText;
                }

                XmlElement fontColorNode = styleDataNode.SelectSingleNode("FontColor") as XmlElement;
                if (fontColorNode != null)
                {
                    // Only isUse="0" turns the colour off, so a FontColor element without the
                    // attribute enables it.
                    string useColor = fontColorNode.GetAttribute("isUse");
                    if (useColor == "0")
                    {
                        _isUseColor = false;
                    }
                    else
                    {
                        _isUseColor = true;
                    }
                    string strColor = fontColorNode.InnerText;
                    // Only text of exactly six characters is read, as RRGGBB hex: "FF8000" gives
                    // red 255, green 128 and blue 0. Other lengths keep black, and six characters
                    // that are not hex make Convert.ToInt32 throw a FormatException.
                    if (strColor.Length == 6)
                    {
                        int colorR = Convert.ToInt32(strColor.Substring(0, 2), 16);
                        int colorG = Convert.ToInt32(strColor.Substring(2, 2), 16);
                        int colorB = Convert.ToInt32(strColor.Substring(4, 2), 16);
                        _fontColor = Color.FromArgb(colorR, colorG, colorB);
                    }
                }
            }

            public string FontName
            {
                get { return _fontName; }
            }

            public double FontSize
            {
                get { return _fontSize; }
            }

            public bool IsBold
            {
                get
                {
                    return _isBold;
                }
            }

            public bool IsItalic
            {
                get { return _isItalic; }
            }

            public bool IsUnderline
            {
                get { return _isUnderline; }
            }

            public string Text
            {
                get { return _text; }
            }

            public bool IsUseFontColor
            {
                get { return _isUseColor; }
            }

            public System.Drawing.Color FontColor
            {
                get { return _fontColor; }
            }
        }

        // --------------------------------------------------------------------

        public class ImageSetting
        {
            private string _imageLineName = "";
            /// <summary>
            /// Border width in points used when no Size element is present.
            /// </summary>
            private double _imageLineSize = 3;
            private bool _isUseLineColor;
            private System.Drawing.Color _lineColor = Color.Black;

            public ImageSetting(XmlNode styleDataNode)
            {
                XmlNode imageLineNameNode = styleDataNode.SelectSingleNode("ImageLineName");
                if (imageLineNameNode != null)
                {
                    _imageLineName = imageLineNameNode.InnerText;
                }

                XmlNode imageLineSizeNode = styleDataNode.SelectSingleNode("Size");
                if (imageLineSizeNode != null)
                {
                    // Text that does not parse sets the width to 0, and SetDiffStyleForGraph then
                    // writes no width attribute.
                    double.TryParse(imageLineSizeNode.InnerText, out _imageLineSize);
                }

                XmlElement imageLineColorNode = styleDataNode.SelectSingleNode("Color") as XmlElement;
                if (imageLineColorNode != null)
                {
                    string useColor = imageLineColorNode.GetAttribute("isUse");
                    // As with the font colour, any isUse value other than "0", or none at all,
                    // enables the line colour, and the colour text follows the same six-character
                    // RRGGBB rule.
                    if (useColor != "0")
                    {
                        _isUseLineColor = true;
                    }
                    else
                    {
                        _isUseLineColor = false;
                    }
                    string strColor = imageLineColorNode.InnerText;
                    if (strColor.Length == 6)
                    {
                        int colorR = Convert.ToInt32(strColor.Substring(0, 2), 16);
                        int colorG = Convert.ToInt32(strColor.Substring(2, 2), 16);
                        int colorB = Convert.ToInt32(strColor.Substring(4, 2), 16);
                        _lineColor = Color.FromArgb(colorR, colorG, colorB);
                    }
                }
            }

            public string ImageLineName
            {
                get { return _imageLineName; }
            }

            public double ImageLineSize
            {
                get { return _imageLineSize; }
            }

            public bool IsUseLineColor
            {
                get { return _isUseLineColor; }
            }

            public System.Drawing.Color LineColor
            {
                get { return _lineColor; }
            }
        }

        // TempFloder
        private bool _autoDelete = false;
        /// <summary>
        /// Text of the first TempFolder element; it stays empty until read or set.
        /// </summary>
        private string _tempFolderName = "";
        /// <summary>
        /// One entry per SettingData element, in document order.
        /// </summary>
        private List<DataReader> _dataReaderList = new List<DataReader>();

        public void ReadSettingXml(string xmlFileName)
        {
            XmlDocument doc = new XmlDocument();
            // XmlDocument.Load throws when the file is missing or not well-formed, and nothing is
            // read in that case.
            doc.Load(xmlFileName);

            ReadSettingXml(doc);
        }

        public void ReadSettingXml(XmlDocument xmlDoc)
        {
            // .//TempFolder takes the first TempFolder element at any depth in the document.
            XmlElement tempFloderEle = xmlDoc.SelectSingleNode(".//TempFolder") as XmlElement;
            if (tempFloderEle != null)
            {
                _tempFolderName = tempFloderEle.InnerText;

                string autoDelete = tempFloderEle.GetAttribute("AutoDelete");
                // Only "1" sets the flag, and nothing here resets it, so a flag that was already
                // on stays on when the attribute is missing or has another value.
                if (autoDelete == "1")
                {
                    _autoDelete = true;
                }
            }

            // .//SettingData matches at any depth, so a SettingData nested inside another is also
            // loaded as an entry of its own.
            XmlNodeList settingDataNodeList = xmlDoc.SelectNodes(".//SettingData");
            foreach (XmlNode settingDataNode in settingDataNodeList)
            {
                DataReader dataReader = new DataReader();
                // The reader joins the list before loading, so if LoadSettingXml throws, for
                // example on a bad colour, the list keeps a partly filled entry.
                _dataReaderList.Add(dataReader);
                dataReader.LoadSettingXml(settingDataNode);
            }
        }

        /// <summary>
        /// 一時フォルダのフルパス
        /// </summary>
        public string TempFolderName
        {
            get
            {
                return _tempFolderName;
            }
            set
            {
                _tempFolderName = value;
            }
        }

        public bool AutoDelete
        {
            get
            {
                return _autoDelete;
            }
            set
            {
                _autoDelete = value;
            }
        }

        /// <summary>
        /// Returns the list object itself, so entries added or removed by callers change this
        /// Setting.
        /// </summary>
        public List<DataReader> dataReaderList { get { return _dataReaderList; } }
    }
}
