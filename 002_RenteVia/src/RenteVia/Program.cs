/*
 * Starts the WinForms application. It loads the default application context, builds the single
 * SyvonixVistaConfig form, fills the form's four paths from optional command-line arguments, and
 * runs that form as the main window.
 */
using System;
using System.Windows.Forms;
using SyvonixCommon;

namespace RenteVia
{
	static class Program
	{
		/// <summary>
		/// Shared so other code can reach the running form; it stays null until Main assigns it.
		/// </summary>
		public static SyvonixVistaConfig MainForm = null;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SyvonixCommon.AppContext.LoadDefaultContext("RenteVia", false);

            MainForm = new SyvonixVistaConfig();

			string strPath			= Application.ExecutablePath;
			// The executable path is removed in its quoted form first and then unquoted, leaving
			// only the arguments.
			string strCmd			= Environment.CommandLine.Replace("\"" + strPath + "\"",string.Empty);
			strCmd					= strCmd.Replace(strPath,string.Empty).Trim();

			if(strCmd!= string.Empty )
			{
				// Split the command line to read the different params
				string[] strParams	= strCmd.Split(';');
				// Arguments are key|value pairs joined by ';'. For example, "ctrl|C:\a;web|D:\b"
				// sets CtrlPath and SyvonixVistaPath. Keys are compared without regard to case, a
				// pair without exactly one '|' is skipped, and a repeated key keeps its last
				// value.
				for(int i = 0;i<strParams.Length;i++)
				{
					string[] tokens	= strParams[i].Split('|');
					if(tokens.Length !=2)
						continue;

					if( tokens[0].ToLower() == "ctrl")
						MainForm.CtrlPath				= tokens[1];
					if( tokens[0].ToLower() == "base")
						MainForm.BasePath				= tokens[1];
					if( tokens[0].ToLower() == "qes")
						MainForm.QesPath				= tokens[1];
					if( tokens[0].ToLower() == "web")
						MainForm.SyvonixVistaPath			= tokens[1];
				}
			
				// Runs whenever any argument text was present, even if no pair matched a key.
				MainForm.InitFormWithCommandLine();
			}
			
			Application.Run(MainForm);
		}
	}
}
