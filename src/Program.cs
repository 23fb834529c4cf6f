/*
 * Copies the file passed as the first command-line argument into an archive subfolder beside it,
 * naming the copy from a prefix, the file's last-write date, a suffix and the original name. Main
 * first loads the four naming settings through getValueFromOptions, which falls back to built-in
 * defaults. It then builds the target path, picks a free name, copies, and reports the outcome in
 * an InformationWindow or a message box.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace ShellArchive
{
    static class Program
    {


        [STAThread]
        static void Main()
        {
            // defaults
            string directoryName = "00-ARCHIVE";
            string prefix = "WA-";
            string dateFormat = "yyyy-MM-dd";
            string suffix = "--";

            string path = null;

            //paths for file to be backuped
            string backup = null;

            string fileNameWithoutExtension = null;
            string extension = null;
            string archiveFileName = null;
            string sourceDirectory = null;
            DateTime dateTime = new DateTime();
            string fileName = null;

            string archiveDirectory = "";

            //read options if present
            directoryName = getValueFromOptions("directoryName", directoryName);
            prefix = getValueFromOptions("prefix", prefix);
            dateFormat = getValueFromOptions("dateFormat", dateFormat);
            suffix = getValueFromOptions("suffix", suffix);








            if (Environment.GetCommandLineArgs().Length > 1)
            {
                // path and filename prepare
                path = Environment.GetCommandLineArgs()[1];
                sourceDirectory = path;
                fileName = Path.GetFileName(sourceDirectory);
                fileNameWithoutExtension = Path.GetFileNameWithoutExtension(sourceDirectory);
                extension = Path.GetExtension(fileName);

                // Strips the file name but keeps the trailing separator, so appending
                // directoryName gives a sibling folder: with defaults, Docs\report.pdf yields
                // Docs\00-ARCHIVE.
                sourceDirectory = sourceDirectory.Remove(sourceDirectory.Length - fileName.Length);


                archiveDirectory = sourceDirectory + directoryName;


                dateTime = File.GetLastWriteTime(path);

                string modifiedDate = dateTime.ToString(dateFormat);

                archiveFileName = prefix + modifiedDate + suffix + fileName;

                backup = archiveDirectory + @"\" + archiveFileName;



                // On a name clash a counter starting at 2 is inserted before the extension, so
                // report.pdf becomes WA-<date>--report (2).pdf, then (3), until no such file
                // exists.
                int i = 2;
                while (File.Exists(backup))
                {
                    archiveFileName = prefix + modifiedDate + suffix + fileNameWithoutExtension + " (" + i.ToString() + ")" + extension;
                    backup = archiveDirectory + @"\" + archiveFileName;
                    i++;
                }


                // file backup copy
                try
                {
                    if (!Directory.Exists(archiveDirectory))
                    {
                        Directory.CreateDirectory(archiveDirectory);
                    }
                    // Overwrite is off; any copy or folder-creation failure shows the exception
                    // text and ends without the information window.
                    File.Copy(path, backup, false);
                }

                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Can't move file");
                    return;
                }


            }

            //show information
            if (String.IsNullOrEmpty(sourceDirectory))
                MessageBox.Show("After installing the application, Right click on a folder an select 'ARCHIVE Selected Files'");
            else
                InformationWindow.ShowMessageBox(fileName + " \r\narchived as \r\n" + archiveFileName);

        }

        private static String getValueFromOptions(String argument, String defaultValue)
        {
            // The settings file is reread on every call, once per option.
            string settingsDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Dravora Shell Archive";
            string[] fileLines;

            try
            {
                fileLines = System.IO.File.ReadAllLines(settingsDirectory + "/Dravora Shell Archive Settings.txt");
            }
            catch
            {
                // Any read failure, including a missing file, yields the default.
                return defaultValue;
            }

            foreach (string line in fileLines)
            {
                // The first line that begins with the option name wins; the value is everything
                // after the first '=', or the whole line when it has no '='.
                if (line.StartsWith(argument))
                {
                    string value = line.Substring(line.IndexOf('=') + 1);
                    if (argument.Equals("dateFormat"))
                    {
                        // Only dateFormat falls back on an empty value; other options may come
                        // back empty. The format is lower-cased and every m turned to M, so
                        // dd.mm.yyyy becomes dd.MM.yyyy.
                        if (String.IsNullOrEmpty(value)) return defaultValue;
                        // lower-case the format, then use upper case "M" so it means month and not minute
                        value = value.ToLower();
                        string month = "M";
                        value = Regex.Replace(value, "m", month, RegexOptions.None);



                    }

                    // Values containing characters not allowed in Windows file names fall back to
                    // the default, since every option ends up in the folder or file name.
                    if (value.Contains('/') || value.Contains('\\') || value.Contains('<') || value.Contains('>') || value.Contains('|') || value.Contains(':') || value.Contains('?') || value.Contains('*') || value.Contains('"'))
                    {
                        return defaultValue;
                    }

                    return value;
                }
            }

            return defaultValue;
        }
    }
}
