/*
 * Installer component, run by the .NET install tooling because of RunInstaller(true), that on
 * install registers the .mpo extension for the program in the "dir" install folder, and on
 * uninstall removes that registration and the program's per-user registry key. The product name
 * and version come from the "pn" and "pv" context parameters, using only the part of "pv" before
 * its first comma.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Collections;
using Microsoft.Win32;

namespace mpoView
{
    [RunInstaller(true)]
    public class Installer : System.Configuration.Install.Installer
    {
        private static readonly string EXE = "mpoView.exe";

        public Installer()
        {
            // この呼び出しは、Designer で必要とされるものです。
            InitializeComponent();
        }

        #region コンポーネント デザイナで生成されたコード
        // メモ: 以下のプロシージャは、コンポーネント デザイナで必要とされます。
        // コンポーネント デザイナを使用して変更してください。
        // コード エディタを使って、変更しないでください。
        private System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        public override void Install(IDictionary mySavedState)
        {
            // Base installation runs first, so if it throws no association is written.
            base.Install(mySavedState);

            utilForm.associateFileExtension(
                ".mpo", Context.Parameters["pn"], Context.Parameters["pv"].Split(',')[0],
                "3D Photo File", getExePath());
        }
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);

            // The name must be the association's App value; the program key removed is the one
            // the association names, whichever version made it.
            utilForm.unassociateFileExtension(
                ".mpo", Context.Parameters["pn"], Context.Parameters["pv"].Split(',')[0]);

            // Passing false makes an already absent key a no-op instead of an exception.
            Registry.CurrentUser.DeleteSubKey(FormPhotoView.REGKEY, false);
        }

        private string getExePath()
        {
            string exePath = Context.Parameters["dir"];
            // Trailing backslashes are stripped before one is added, so "dir\" becomes
            // "dir\mpoView.exe" with no doubled separator.
            if (exePath.EndsWith(@"\"))
            {
                exePath = exePath.TrimEnd('\\');
            }
            return exePath + @"\" + EXE;
        }

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
