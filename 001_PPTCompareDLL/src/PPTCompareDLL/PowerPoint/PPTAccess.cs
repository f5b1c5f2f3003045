/*
 * A thin layer over a PowerPoint application object that opens, saves and closes presentations,
 * reads and writes custom document properties, and removes slide comments. Save, SaveAs2007 and
 * the property methods act on the application's active presentation rather than one passed in. The
 * presentation to change must therefore be the active one when they are called.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.IO;
using Ap = Microsoft.Office.Interop.PowerPoint;
using System.Runtime.InteropServices;
using Core = Microsoft.Office.Core;
using Office = Microsoft.Office.Core;


namespace PPTCompareDLL.PowerPoint
{
    public class PPTAccess
    {
        Microsoft.Office.Interop.PowerPoint._Application _app;
        public PPTAccess(Microsoft.Office.Interop.PowerPoint._Application app)
        {
            _app = app;
        }
        public Ap.Presentation Open(string fileName)
        {
            // Opens the file editable, not untitled, with a window, and without repair.
            return _app.Presentations.Open2007(fileName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
        }
        public Ap.Presentation OpenAndRepair(string fileName)
        {
            //PowerPointにてファイルを開く
            try
            {
                // Any exception from the first attempt, not only from a damaged file, leads to a
                // second attempt with repair; a failure there reaches the caller.
                return _app.Presentations.Open2007(fileName, MsoTriState.msoFalse
                                            , MsoTriState.msoFalse, MsoTriState.msoTrue
                                            , MsoTriState.msoFalse);
            }
            catch (Exception)
            {
                //プレゼンテーションエディタで、一度修復してから開くとエラーにならない場合があるため、修復して開く
                return _app.Presentations.Open2007(fileName, MsoTriState.msoFalse
                                            , MsoTriState.msoFalse, MsoTriState.msoTrue
                                            , MsoTriState.msoTrue);
            }
        }
        public void Save()
        {
            _app.ActivePresentation.Save();
        }

        /// <summary>
        /// Saves the active presentation in an Open XML format chosen from the extension. .ppt and
        /// unknown extensions become .pptx, and .pot becomes a .potx template. .pptm and .potm keep
        /// their names and get macro-enabled types. The match is case-sensitive, so ".PPTM" takes
        /// the default path and is saved as .pptx.
        /// </summary>
        public void SaveAs2007(string fileName)
        {
            string ext = Path.GetExtension(fileName);
            PpSaveAsFileType type = PpSaveAsFileType.ppSaveAsOpenXMLPresentation;
            switch (ext)
            {
                case ".pptx":
                    break;
                case ".ppt":
                    fileName = Path.ChangeExtension(fileName, ".pptx");
                    break;
                case ".pot":
                    fileName = Path.ChangeExtension(fileName, ".potx");
                    type = PpSaveAsFileType.ppSaveAsOpenXMLTemplate;
                    break;
                case ".pptm":
                    type = PpSaveAsFileType.ppSaveAsOpenXMLPresentationMacroEnabled;
                    break;
                case ".potm":
                    type = PpSaveAsFileType.ppSaveAsOpenXMLTemplateMacroEnabled;
                    break;
                default:
                    fileName = Path.ChangeExtension(fileName, ".pptx");
                    break;
            }
            _app.ActivePresentation.SaveAs(fileName, type, MsoTriState.msoTriStateMixed);
        }

        /// <summary>
        /// Closes the presentation, releases its COM wrapper and clears the caller's variable; a
        /// null reference is left untouched.
        /// </summary>
        public void Close(ref Presentation p)
        {
            if (p != null)
            {
                p.Close();
                if (Marshal.IsComObject(p))
                    Marshal.ReleaseComObject(p);
                p = null;
            }
        }


        /// <summary>
        /// Returns the custom property's value, or an empty string when reading fails, for example
        /// when no property has that key.
        /// </summary>
        public string GetDocProperties(string key)
        {
            Presentation thisActivePresentation = _app.ActivePresentation;
            Core.DocumentProperties customProperties = thisActivePresentation.CustomDocumentProperties;
            try
            {
                return customProperties[key].Value;
            }
            catch (Exception)
            {
                return "";
            }
        }



        public void SetDocProperties(string key, string value)
        {
            Presentation thisActivePresentation = _app.ActivePresentation;
            Core.DocumentProperties customProperties = thisActivePresentation.CustomDocumentProperties;
            try
            {
                customProperties[key].Value = value;
            }
            catch (Exception)
            {
                // Any failure to set, such as a missing key, adds the key as a new string property
                // not linked to content.
                customProperties.Add(
                   key,
                   false,
                   Core.MsoDocProperties.msoPropertyTypeString,
                   value,
                   System.Reflection.Missing.Value);
            }
        }

        /// <summary>
        /// Each slide's comments are copied into a list first, so none is deleted while the
        /// Comments collection is being enumerated. Each comment is then deleted and its COM object
        /// released.
        /// </summary>
        public void DeleteAllComents(Presentation prsn)
        {
            foreach (Slide s in prsn.Slides)
            {
                List<Comment> comments = new List<Comment>();
                foreach (Comment c in s.Comments)
                {
                    comments.Add(c);
                }
                for (int i = 0; i < comments.Count; i++)
                {
                    comments[i].Delete();
                    if (Marshal.IsComObject(comments[i]))
                        Marshal.ReleaseComObject(comments[i]);
                    comments[i] = null;
                }
            }
            
        }
    }
}
