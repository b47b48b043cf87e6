namespace DbViewer.Javascript
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Runtime.Serialization.Formatters.Soap;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using Microsoft.JScript;
    using Missing = Microsoft.JScript.Missing;
    using System.Data;

    /// <summary>
    /// Global Script Object member
    /// </summary>
    public class InternalScriptObject : GlobalScope
    {
        /// <summary>
        /// Internal Constructor
        /// </summary>
        /// <param name="scope">Parent scope</param>
        /// <param name="consoleInterpreter">ConsoleInterpreter instance</param>
        internal InternalScriptObject(GlobalScope scope, ConsoleInterpreter consoleInterpreter)
            : base(scope, scope.engine)
        {
            _consoleInterpreter = consoleInterpreter;
        }

        /// <summary>
        /// console output TextWriter
        /// </summary>
        private static TextWriter baseConsoleOut = null;

        /// <summary>
        /// ConsoleInterpreter
        /// </summary>
        protected static ConsoleInterpreter _consoleInterpreter = null;

        /// <summary>
        /// base console output writer Lock object
        /// </summary>
        private static readonly object baseConsoleOutSync = new object();

        /// <summary>
        /// show the text in a message box
        /// </summary>
        /// <param name="text">text</param>
        public static void alert(string text) {
            MessageBox.Show(text);
        }

        /// <summary>
        /// Get version of obj: if null, then current assembly version; if exists assembly or AssemblyName then its version; if exists file then its assembly version; null otherwise.
        /// </summary>
        /// <param name="obj">Assembly or AssemblyName or file name. If the file does not exist or is not an assembly then null is returned.</param>
        /// <returns>version string or null</returns>
        public static string GetVersion(object obj) {
            if (obj == null)
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            else if (obj is Assembly)
                return (obj as Assembly).GetName().Version.ToString();
            else if (obj is AssemblyName)
                return (obj as AssemblyName).Version.ToString();
            else if (!File.Exists(obj.ToString()))
                return null;
            else {
                try {
                    return AssemblyName.GetAssemblyName(obj.ToString()).Version.ToString();
                }
                catch {
                }
                return null;
            }
        } // GetVersion

        /// <summary>
        /// Write text to the console output. Note: write(...) works as writeln(...).
        /// </summary>
        /// <param name="text">text</param>
        public static void write(string text) {
            _consoleInterpreter.OutMessage = text;
        }

        /// <summary>
        /// Write text + #13#10 to the console output
        /// </summary>
        /// <param name="text">text</param>
        public static void writeln(string text) {
            _consoleInterpreter.OutMessage = text;
        }

        /// <summary>
        /// Run a program and wait for it to finish
        /// </summary>
        /// <param name="program">
        /// Program command-line
        /// <item>EXEFile Commad_Parameters - </item>
        /// </param>
        /// <returns>output string</returns>
        private static string runInternal(string program, bool wait, bool hidden) {
            program = program + "";
            string arguments = program;
            int i = arguments.IndexOf(" ");
            string exefile;
            if (i < 0) {
                exefile = arguments;
                arguments = "";
            }
            else {
                exefile = arguments.Substring(0, i);
                arguments = arguments.Substring(i + 1);
            }
            exefile = exefile.Trim();
            using Process process = new Process();
            process.StartInfo.FileName = exefile;
            process.StartInfo.Arguments = arguments;
            if (hidden) {
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.RedirectStandardOutput = wait;
                process.StartInfo.RedirectStandardError = wait;
            }
            else {
                if (wait) {
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                }
                else {
                    process.StartInfo.UseShellExecute = true;
                    process.StartInfo.RedirectStandardOutput = false;
                    process.StartInfo.RedirectStandardError = false;
                }
            } // if hidden
            process.Start();
            if (!wait) return null;

            // Both pipes are read before the wait, so a child with much output never blocks on a
            // full pipe.
            System.Threading.Tasks.Task<string> errorRead = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            string error = errorRead.Result;
            process.WaitForExit();

            if (process.ExitCode != 0) {
                string errmsg = null;
                try {
                    Marshal.ThrowExceptionForHR(process.ExitCode);
                }
                catch (Exception interopException) {
                    errmsg = interopException.Message;
                }

                if (errmsg != null) {
                    throw new Exception(program + Environment.NewLine + errmsg + Environment.NewLine + output + " " + error);
                }
                else {
                    throw new Exception(program + Environment.NewLine + output + " " + error);
                }
            }

            write(error);

            return output;
        } // runInternal

        /// <summary>
        /// Run windows command line and wait for it to finish
        /// </summary>
        /// <param name="cmdline">commandline</param>
        /// <returns>console output</returns>
        public static string run(string cmdline) {
            return runInternal(cmdline, true, false);
        } // run

        /// <summary>
        /// Run windows command line without awaiting result
        /// </summary>
        /// <param name="cmdline">commandline</param>
        public static void runNotWait(string cmdline) {
            runInternal(cmdline, false, false);
        }

        /// <summary>
        /// Run a command through the command interpreter (command.com or cmd.exe)
        /// </summary>
        /// <param name="program">Command to pass to the command interpreter.<br />For programs, use run(...).</param>
        /// <returns>console output</returns>
        public static string shell(string program) {
            string shellfile;
            if (Environment.OSVersion.Platform == PlatformID.Win32Windows)
                shellfile = "command.com";
            else 
                shellfile = "cmd.exe";
            return run(shellfile + " /c " + program);
        }

        /// <summary>
        /// Run windows exe program with visible window and wait for it to finish
        /// </summary>
        /// <param name="program">Command line: part 1 is exe file, part 2 is command line arguments.</param>
        public static void runshow(string program) {
            program = program + "";
            string arguments = program;
            int i = arguments.IndexOf(" ");
            string exefile;
            if (i < 0) {
                exefile = arguments;
                arguments = "";
            }
            else {
                exefile = arguments.Substring(0, i);
                arguments = arguments.Substring(i + 1);
            }
            exefile = exefile.Trim();
            using Process process = new Process();
            process.StartInfo.FileName = exefile;
            process.StartInfo.Arguments = arguments;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = false;
            process.StartInfo.RedirectStandardError = false;
            process.Start();
            process.WaitForExit();
            if (process.ExitCode != 0)
                throw new Exception("ExitCode: " + process.ExitCode + ". //" + program);
        }

        /// <summary>
        /// Read text from file and auto-detect text encoding (Unicode, ASCII, OEM (console))
        /// </summary>
        /// <param name="filename">text file name</param>
        /// <returns>text from the specified file</returns>
        public static string fileText(string filename) {
            return detectText(fileBytes(filename));
        }

        /// <summary>
        /// Auto-detect text encoding (Unicode, ASCII, OEM (console))
        /// </summary>
        /// <param name="bytes">bytes of text</param>
        /// <returns>detected text</returns>
        public static string detectText(byte[] bytes) {
            string stRead;
            Encoding encodingInFile;

            using (MemoryStream memst = new MemoryStream(bytes)) {
                using (
                    StreamReader streamReader = new StreamReader(memst, System.Text.Encoding.Default, true)) { // detectEncodingFromByteOrderMarks
                    stRead = streamReader.ReadToEnd();
                    encodingInFile = streamReader.CurrentEncoding;
                    if (encodingInFile.GetString(encodingInFile.GetBytes(stRead)) ==
                        stRead) // not diff encoding - return!!!
                        return stRead;
                } // using streamReader
            } // using memst 

            string st866;
            Encoding encoding;
            using (MemoryStream memst = new MemoryStream(bytes)) {
                encoding =
                    Encoding.GetEncoding(
                        System.Globalization.CultureInfo.CurrentCulture.TextInfo
                            .OEMCodePage);
                using (StreamReader streamReader = new StreamReader(memst, encoding, true)) {
                    st866 = streamReader.ReadToEnd();
                    if (encoding.GetString(encoding.GetBytes(st866)) ==
                        st866) // not diff encoding - return!!!
                        return st866;
                } // using streamReader
            } // using memst 

            // diff encoding
            if (letterCount(stRead) > letterCount(st866))
                return stRead;
            else if (letterCount(stRead) < letterCount(st866))
                return st866;

            // assume letterCount(stRead) == letterCount(st866)
            if (diffEncodingChars(stRead, encodingInFile) >
                diffEncodingChars(st866, encoding)) return st866;
            return stRead;
        } //detectText

        /// <summary>
        /// Auto-detect text encoding (Unicode, ASCII, OEM (console))
        /// </summary>
        /// <param name="bytes">bytes of text</param>
        /// <returns>detected encoding</returns>
        public static Encoding detectEncoding(byte[] bytes) {
            string stRead;
            Encoding encodingInFile;

            using (MemoryStream memst = new MemoryStream(bytes)) {
                using (
                    StreamReader streamReader = new StreamReader(memst, System.Text.Encoding.Default, true)) { // detectEncodingFromByteOrderMarks
                    stRead = streamReader.ReadToEnd();
                    encodingInFile = streamReader.CurrentEncoding;
                    if (encodingInFile.GetString(encodingInFile.GetBytes(stRead)) ==
                        stRead) // not diff encoding - return!!!
                        return encodingInFile;
                } // using streamReader
            } // using memst 

            string st866;
            Encoding encoding;
            using (MemoryStream memst = new MemoryStream(bytes)) {
                encoding =
                    Encoding.GetEncoding(
                        System.Globalization.CultureInfo.CurrentCulture.TextInfo
                            .OEMCodePage);
                using (StreamReader streamReader = new StreamReader(memst, encoding, true)) {
                    st866 = streamReader.ReadToEnd();
                    if (encoding.GetString(encoding.GetBytes(st866)) ==
                        st866) // not diff encoding - return!!!
                        return encoding;
                } // using streamReader
            } // using memst 


            // diff encoding
            if (letterCount(stRead) > letterCount(st866))
                return encodingInFile;
            else if (letterCount(stRead) < letterCount(st866))
                return encoding;

            // assume letterCount(stRead) == letterCount(st866)
            if (diffEncodingChars(stRead, encodingInFile) >
                diffEncodingChars(st866, encoding)) return encoding;
            return encodingInFile;
        } //detectEncoding

        /// <summary>
        /// Diff count for different encoding symbols
        /// </summary>
        /// <param name="text">text</param>
        /// <param name="enc">encoding</param>
        /// <returns>count of diff symbols</returns>
        private static int diffEncodingChars(string text, Encoding enc) {
            int n = 0;
            string recode = enc.GetString(enc.GetBytes(text));
            for (int i = 0; i < text.Length; i++) {
                if (recode[i] != text[i]) n++;
            }
            return n;
        } //diffEncodingChars

        /// <summary>
        /// count of letters in the text
        /// </summary>
        /// <param name="text">text</param>
        /// <returns>count of letter symbols in the text</returns>
        private static int letterCount(string text) {
            int n = 0;
            foreach (char ch in text) {
                if (char.IsLetter(ch)) n++;
            }
            return n;
        } //letterCount

        /// <summary>
        /// Read bytes from file
        /// </summary>
        /// <param name="filename">binary file name</param>
        /// <returns>bytes from the specified file or null if the file does not exist</returns>
        public static byte[] fileBytes(string filename) {
            if (filename == null || filename == "" || !File.Exists(filename)) return null;

            using (
                FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read,
                                                       FileShare.Read)) {
                byte[] bytes = new byte[fileStream.Length];
                fileStream.Read(bytes, 0, bytes.Length);
                return bytes;
            }
        }

        /// <summary>
        /// Write text to a file, encoding will be same as existing file encoding (Unicode, ASCII, OEM (console))
        /// </summary>
        /// <param name="filename">text file name (has been added)</param>
        /// <param name="text">text (has been added)</param>
        public static void fileAppend(string filename, string text) {
            Encoding encoding = Encoding.Default;
            try {
                using (
                    StreamReader sr = new StreamReader(filename, Encoding.Default, true)
                    ) encoding = sr.CurrentEncoding;
            }
            catch {
            }
            using (StreamWriter sw = new StreamWriter(filename, true, encoding)) {
                sw.Write(text);
            }
        } // fileAppend

        /// <summary>
        /// Write text to a file, encoding will be same as existing file encoding (Unicode, ASCII, OEM (console))
        /// </summary>
        /// <param name="filename">text file name</param>
        /// <param name="text">text</param>
        public static void fileWrite(string filename, string text) {
            Encoding encoding = Encoding.Default;
            try {
                using (StreamReader sr = new StreamReader(filename, Encoding.Default, true)) encoding = sr.CurrentEncoding;
            }
            catch {
            }
            using (StreamWriter sw = new StreamWriter(filename, false, encoding)) {
                sw.Write(text);
            }
        }

        /// <summary>
        /// Write bytes to a file. The length of the file will be the length of the byte array.
        /// </summary>
        /// <param name="filename">binary file name</param>
        /// <param name="bytes">bytes</param>
        public static void fileWriteBytes(string filename, byte[] bytes) {
            using (
                FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write,
                                               FileShare.Read)) {
                if (bytes != null && bytes.Length != 0) fs.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Get assembly: null (current), Type, Assembly, filename, Assembly name (GAC)
        /// </summary>
        /// <param name="asm">asm</param>
        /// <returns>Assembly</returns>
        public static Assembly GetAssembly(object asm) {
            if (asm == null) {
                return Assembly.GetEntryAssembly();
            }
            else if (asm is Type) {
                return ((Type)asm).Assembly;
            }
            else if (asm is string || asm.GetType() == typeof(StringObject)) {
                string st = asm + "";
                Assembly asmtmp = null;
                try {
                    asmtmp = Assembly.LoadFrom(st);
                }
                catch {
                }
                if (asmtmp == null) {
                    try {
                        asmtmp = Assembly.Load(st);
                    }
                    catch {
                    }
                }
                if (asmtmp == null) {
                    try {
                        asmtmp = Assembly.LoadWithPartialName(st);
                    }
                    catch {
                    }
                }
                if (asmtmp == null) throw new Exception("Cannot load assembly {" + st + "}.");
                return asmtmp;
            }
            else if (asm is Assembly) {
                return asm as Assembly;
            }
            else {
                return asm.GetType().Assembly;
            }
        }

        /// <summary>
        /// Run .NET NGen to compile C#- and C++-managed .NET executable and library modules to the machine code
        /// </summary>
        public static void ngen(string file) {
            runInternal(NetPath + "\\ngen \"" + file + "\"", true, true);
        }

        /// <summary>
        /// Run .NET NGen to compile C#- and C++-managed .NET executable and library modules to the machine code
        /// </summary>
        public static void ngenNotWait(string file) {
            runInternal(NetPath + "\\ngen \"" + file + "\"", false, true);
        }

        /// <summary>
        /// .NET installs assemblies into two areas on the system: local application cache and Global Assembly Cache <b>Gac</b> (C:\WINDOWS\Assembly).
        /// This method installs files' appendix of types <b>dll</b> or <b>exe</b> into <b>Gac</b>
        /// </summary>
        /// <param name="file">assembly file</param>
        public static void gacinst(string file) {
            FusionInstall.AddAssemblyToCache(file);
        }

        /// <summary>
        /// .NET installs assemblies into two areas on the system: local application cache and Global Assembly Cache <b>Gac</b> (C:\WINDOWS\Assembly).
        /// This method deletes files' appendix of types <b>dll</b> or <b>exe</b> into <b>Gac</b>
        /// </summary>
        /// <param name="asmname">assembly name</param>
        public static void gacdelete(string asmname) {
            FusionInstall.RemoveAssemblyFromCache(asmname);
        }

        /// <summary>
        /// In .NET applications you often need COM interface to call them (for example, VBA macros of MS Office applications).
        /// This method registers the types of the specified assembly for COM.
        /// </summary>
        /// <param name="asmStr">assembly file or name</param>
        public static void regasm(string asmStr) {
            regasm(GetAssembly(asmStr));
        }

        public static void regasm(string asmStr, bool withCodebase) {
            regasm(GetAssembly(asmStr), withCodebase);
        }

        public static void regasm(Assembly asm) {
            regasm(asm, false);
        } // regasm

        public static void regasm(Assembly asm, bool withCodebase) {
            AssemblyRegistrationFlags asmFlags = withCodebase ? AssemblyRegistrationFlags.SetCodeBase : AssemblyRegistrationFlags.None;
            RegistrationServices regsrv = new RegistrationServices();
            regsrv.RegisterAssembly(asm, asmFlags);
        }

        public static void copyFile(string fileFrom, string fileTo) {
            System.IO.File.Copy(fileFrom, fileTo, true);
        }

        public static void copy(object obj) {
            Clipboard.SetDataObject(obj, true);
        }

        public static byte[] getBytes(object from) {
            if (from == null || from == Missing.Value || from == System.Type.Missing) return null;

            byte[] bytes;
            if (from is byte[])
                bytes = (byte[])from;
            else if (from is Stream) {
                Stream stream = (from as Stream);
                if (stream.CanSeek) {
                    if (stream.Position == stream.Length) stream.Position = 0;
                    bytes = new byte[stream.Length - stream.Position];
                    stream.Read(bytes, 0, bytes.Length);
                }
                else {
                    using (MemoryStream memstream = new MemoryStream()) {
                        while (true) {
                            int i = stream.ReadByte();
                            if (i < 0) break;
                            memstream.WriteByte((byte)i);
                        }
                        bytes = memstream.ToArray();
                    } // using memstream
                }
            }
            else {
                if (from is FileInfo) {
                    return getBytes((from as FileInfo).FullName);
                }
                bool isFile = false;
                string filename = from + "";
                try {
                    Path.Combine(filename, "aaa");
                    isFile = true;
                }
                catch {
                }

                if (isFile && File.Exists(filename)) {
                    bytes = fileBytes(filename);
                }
                else {
                    bytes = Encoding.Default.GetBytes(filename);
                    if (Encoding.Default.GetString(bytes) != filename)
                        bytes = Encoding.UTF8.GetBytes(filename);
                }
            } // (from == null)
            return bytes;
        }

        public static object load(object from) {
            byte[] bytes = getBytes(from);
            using (MemoryStream memst = new MemoryStream(bytes)) {
                switch (bytes.Length) {
                    case 0:
                        return null;
                    case 1:
                        return bytes[0];
                    case 2:
                        using (BinaryReader br = new BinaryReader(memst)) {
                            return br.ReadInt16();
                        }
                    case 4:
                        using (BinaryReader br = new BinaryReader(memst)) {
                            return br.ReadInt32();
                        }
                    case 8:
                        using (BinaryReader br = new BinaryReader(memst)) {
                            return br.ReadInt64();
                        }
                } // switch

                memst.Position = 0;
                try {
                    // GDI+ reads the image's stream as long as the image lives, so it gets one of its own.
                    return Image.FromStream(new MemoryStream(bytes));
                }
                catch {
                }
                memst.Position = 0;
                try {
                    return new Icon(memst);
                }
                catch {
                }
                memst.Position = 0;
                try {
                    BinaryFormatter bf = new BinaryFormatter();
                    object o = bf.Deserialize(memst);
                    if (o != null) return o;
                }
                catch {
                }
                memst.Position = 0;
                try {
                    SoapFormatter sf = new SoapFormatter();
                    object o = sf.Deserialize(memst);
                    if (o != null) return o;
                }
                catch {
                }
                memst.Position = 0;
                try {
                    DataSet ds = new DataSet();
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(memst, settings)) {
                        ds.ReadXml(reader);
                    }
                    if (ds.Tables.Count == 1) return ds.Tables[0];
                    return ds;
                }
                catch {
                }
                memst.Position = 0;
                try {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(memst);
                    return xmldoc;
                }
                catch {
                }
                string text = detectText(bytes);
                if (text.IndexOf("\0") >= 0) return bytes;
                return text;
            }
        } // load

        public static byte[] save(object obj, string filename) {
            byte[] bytes;
            using (MemoryStream memstream = new MemoryStream()) {
                if (obj is Image) {
                    ImageFormat imf = ImageFormat.Png;
                    if (filename != null && filename != "") {
                        if (filename.ToLower().EndsWith(".bmp")) imf = ImageFormat.Bmp;
                        if (filename.ToLower().EndsWith(".emf")) imf = ImageFormat.Emf;
                        if (filename.ToLower().EndsWith(".exif")) imf = ImageFormat.Exif;
                        if (filename.ToLower().EndsWith(".exi")) imf = ImageFormat.Exif;
                        if (filename.ToLower().EndsWith(".exf")) imf = ImageFormat.Exif;
                        if (filename.ToLower().EndsWith(".gif")) imf = ImageFormat.Gif;
                        if (filename.ToLower().EndsWith(".ico")) imf = ImageFormat.Icon;
                        if (filename.ToLower().EndsWith(".jpg")) imf = ImageFormat.Jpeg;
                        if (filename.ToLower().EndsWith(".jpeg")) imf = ImageFormat.Jpeg;
                        if (filename.ToLower().EndsWith(".jpe")) imf = ImageFormat.Jpeg;
                        if (filename.ToLower().EndsWith(".png")) imf = ImageFormat.Png;
                        if (filename.ToLower().EndsWith(".tif")) imf = ImageFormat.Tiff;
                        if (filename.ToLower().EndsWith(".tiff")) imf = ImageFormat.Tiff;
                        if (filename.ToLower().EndsWith(".wmf")) imf = ImageFormat.Wmf;
                    }
                    (obj as Image).Save(memstream, imf);
                }
                else if (obj is Icon) {
                    (obj as Icon).Save(memstream);
                }
                else if (obj is XmlDocument) {
                    (obj as XmlDocument).Save(memstream);
                }
                else if (obj is XmlDataDocument) {
                    (obj as XmlDataDocument).Save(memstream);
                }
                else if (obj is DataSet) {
                    (obj as DataSet).WriteXml(memstream, XmlWriteMode.WriteSchema);
                }
                else if (obj is DataTable) {
                    DataTable dt = obj as DataTable;
                    DataSet ds = new DataSet();
                    ds.Tables.Add(dt.Copy());
                    ds.WriteXml(memstream, XmlWriteMode.WriteSchema);
                }
                else {
                    try {
                        bool isText = true;
                        try {
                            if (filename != null && filename != "" && File.Exists(filename)) {
                                using (
                                    FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read,
                                                                           FileShare.Read)) {
                                    if (fileStream.Length != 0) {
                                        int len = 128;
                                        if (fileStream.Length < len) len = (int)fileStream.Length;
                                        byte[] head = new byte[len];
                                        fileStream.Read(head, 0, head.Length);
                                        if (new System.Collections.ArrayList(head).IndexOf((byte)0) >= 0)
                                            isText = false;
                                    }
                                }
                            }
                        }
                        catch {
                        }
                        IFormatter formatter;
                        if (isText)
                            formatter = new SoapFormatter();
                        else
                            formatter = new BinaryFormatter();
                        formatter.Serialize(memstream, obj);
                    }
                    catch (Exception ex) {
                        if (obj.GetType().IsValueType) {
                            byte[] myBytes = new byte[Marshal.SizeOf(obj)];
                            IntPtr intStruct = Marshal.AllocHGlobal(myBytes.Length);
                            try {
                                Marshal.StructureToPtr(obj, intStruct, false);
                                try {
                                    Marshal.Copy(intStruct, myBytes, 0, myBytes.Length);
                                    memstream.Write(myBytes, 0, myBytes.Length);
                                }
                                finally {
                                    Marshal.DestroyStructure(intStruct, obj.GetType());
                                }
                            }
                            finally {
                                Marshal.FreeHGlobal(intStruct);
                            }
                        }
                        else {
                            throw new Exception("Object cannot be serialized: " + ex.Message, ex);
                        }
                    }
                }
                bytes = memstream.ToArray();
            } // using memstream
            if (filename != null && filename != "")
                fileWriteBytes(filename, bytes);
            return bytes;
        }

        public static object paste(object format) {
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject == null) return null;
            if (format == null || format == Missing.Value || format == System.Type.Missing) {
                return dataObject.GetData(DataFormats.Text, true);
            }
            else if (format is Type) {
                return dataObject.GetData((Type)format);
            }
            else {
                object data = dataObject.GetData(format.ToString(), true);
                if (data == null) data = dataObject.GetData(format.GetType());
                return data;
            }
        }

        public static void show(object obj, string caption) {
            if (caption == null)
                PropertiesForm.ShowProperties(obj);
            else
                PropertiesForm.ShowProperties(obj, caption);
        }

        public static void deleteFile(string file) {
            System.IO.File.Delete(file);
        }

        public static void moveFile(string fileFrom, string fileTo) {
            System.IO.File.Move(fileFrom, fileTo);
        }

        public static double sin(double angle) {
            return Math.Sin(angle);
        }

        public static double cos(double angle) {
            return Math.Cos(angle);
        }

        public static double tan(double angle) {
            return Math.Tan(angle);
        }

        public static double tg(double angle) {
            return Math.Tan(angle);
        }

        public static double tanh(double angle) {
            return Math.Tanh(angle);
        }

        public static double abs(double angle) {
            return Math.Abs(angle);
        }

        public static double acos(double angle) {
            return Math.Acos(angle);
        }

        public static double asin(double angle) {
            return Math.Asin(angle);
        }

        public static double atan(double angle) {
            return Math.Atan(angle);
        }

        public static double arccos(double angle) {
            return Math.Acos(angle);
        }

        public static double arcsin(double angle) {
            return Math.Asin(angle);
        }

        public static double arctg(double angle) {
            return Math.Atan(angle);
        }

        public static double ceiling(double x) {
            return Math.Ceiling(x);
        }

        public static double cosh(double x) {
            return Math.Cosh(x);
        }

        public static double sinh(double x) {
            return Math.Sinh(x);
        }

        public static double e {
            get {
                return 2.71828182845904523536028747135266249775724709369995d;
            }
        }

        public static double pi {
            get {
                return 3.14159265358979323846264338327950288419716939937510d;
            }
        }

        public static double exp(double x) {
            return Math.Exp(x);
        }

        public static double floor(double x) {
            return Math.Floor(x);
        }

        public static double remainder(double x, double y) {
            return Math.IEEERemainder(x, y);
        }

        public static double log(double a, double b) {
            return Math.Log(a, b);
        }

        public static double ln(double a) {
            return Math.Log(a, e);
        }

        public static double log10(double a) {
            return Math.Log10(a);
        }

        public static double lg(double a) {
            return Math.Log10(a);
        }

        public static double max(double a, double b) {
            return Math.Max(a, b);
        }

        public static double min(double a, double b) {
            return Math.Min(a, b);
        }

        public static double pow(double a, double b) {
            return Math.Pow(a, b);
        }

        public static double sign(double a) {
            return Math.Sign(a);
        }

        public static double sqrt(double a) {
            return Math.Sqrt(a);
        }

        public static double sqr(double a) {
            return a * a;
        }

        public static double round(double a, object digits) {
            if (digits == null || digits == Missing.Value || digits == System.Type.Missing) {
                return Math.Floor(a + 0.5);
            }
            int digs;
            if (digits is double)
                digs = (int)((double)digits);
            else if (digits is decimal)
                digs = (int)((decimal)digits);
            else if (digits is float)
                digs = (int)((float)digits);
            else
                digs = System.Convert.ToInt32(digits);
            if (digs == 0)
                return Math.Floor(a + 0.5);
            else if (digs > 0)
                return Math.Floor(a * pow(10, digs) + 0.5) / pow(10, digs);
            else
                return Math.Floor(a / pow(10, -digs) + 0.5) * pow(10, -digs);
        } // round

        public static readonly string NetPath = Path.GetDirectoryName(typeof(int).Assembly.Location);

        /// <summary>
        /// Static system property: <b>WScript</b>
        /// </summary>
        public static readonly WScriptObject WScript = new WScriptObject();

        public sealed class WScriptObject {
            /// <summary>
            /// Internal constructor
            /// </summary>
            internal WScriptObject() {
            }


            /// <summary>
            /// Write text to the console output
            /// </summary>
            /// <param name="text">text</param>
            public void Echo(string text) {
                writeln(text);
            }
        } // WScriptObject class
    } // InternalScriptObject class
} // DbViewer.Javascript
