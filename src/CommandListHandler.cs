using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace APX_Radio_Xtractor
{
   /// <summary>
   /// This class processes the encrypted .rxd file that contains the cps model commands
   /// </summary>
    internal class CommandListHandler : IDisposable
    {
        private MemoryStream m_xmlMemStream;       
        private CommandSet m_commandSet;
        
        //Command Objects
        private readonly string m_generalCommandNode = "/root/GeneralCommands/cmd";
        private readonly string m_startCommandNode = "/root/StartCommands/cmd";
        private readonly string m_stopCommandNode = "/root/StopCommands/cmd";
        private readonly string m_menuItems = "/root/menuItems/name";
        private readonly string m_dynCmds = "/root/DynamicCommands";
 
        /// <summary>
        /// Constructor
        /// </summary>
        public CommandListHandler()
        {      
            m_commandSet = new CommandSet("");
        }

        /// <summary>
        /// Gets an object with the model commands extracted.
        /// </summary>
        /// <returns>CommandSet that reprsents the commands from the .rxd file</returns>
        internal CommandSet GetCommandSet(string commandFile)
        {
            // m_commandSet is created once in the constructor, so calling this again on the same
            // instance appends to the lists already filled.
            ReadCommandFile(commandFile);
            ProcessCommandFileData();
            // Menu items and the description do not count, so a file holding only those is
            // rejected.
            if(m_commandSet.CommonCommands.Count == 0 &&
               m_commandSet.StartCommands.Count  == 0 && 
               m_commandSet.StopCommands.Count   == 0 && 
               m_commandSet.DynamicCommands.Count == 0)
            {
                throw new XtractorException("Command file contains no valid commands");
            }

            return m_commandSet;
        }

        /// <summary>
        /// This method reads the .rxd file and decrypts it into an intermediate xml data
        /// representation in a memory stream.
        /// </summary>
        /// <param name="commandFile">Command file to be processed</param>
        private void ReadCommandFile(string commandFile)
        {
            // Only an initial capacity. The stream grows if the decoded file is larger.
            int intialSize = 50000;
            m_xmlMemStream = new MemoryStream(intialSize);

            if (!new FileInfo(commandFile).Exists)
            {
                throw new XtractorException("Command file could not be found"); 
            }

            // The layers undo the writer's steps in reverse: the file bytes are
            // TripleDES-decrypted, then gunzipped, then read as text. Files that are not both
            // encrypted and compressed this way fail here.
            using (FileCryptoTransformFactory encryFactory = new FileCryptoTransformFactory())
            using (ICryptoTransform decryptor = encryFactory.GetDecryptorTransform())
            using (FileStream fs = new FileStream(commandFile, FileMode.Open, FileAccess.Read))
            using (CryptoStream cs = new CryptoStream(fs, decryptor, CryptoStreamMode.Read))
            using (GZipStream gZipStream = new GZipStream(cs, CompressionMode.Decompress))
            using (StreamReader sReader = new StreamReader(gZipStream))
            {
                String line = sReader.ReadToEnd();
                // Turned back into UTF-8 bytes so XmlDocument.Load can read them from the memory
                // stream.
                Byte[] xmlCmdLine = Encoding.UTF8.GetBytes(line);
                m_xmlMemStream.Write(xmlCmdLine, 0, xmlCmdLine.Length);
            }
        }

        /// <summary>
        /// Iterates over the xml data extracts the general commands and the 
        /// makeModel commands.
        /// </summary>
        private void ProcessCommandFileData()
        {
            try
            {
                // Writing left the position at the end. Without this rewind Load would see no
                // data.
                m_xmlMemStream.Seek(0, SeekOrigin.Begin);
                XmlDocument mdCmdSetFile = new XmlDocument();
                // No resolver, so DTDs and external entities named in the file are not fetched.
                mdCmdSetFile.XmlResolver = null;
                mdCmdSetFile.Load(m_xmlMemStream);

                //Extract the description
                XmlNode desNode = mdCmdSetFile.SelectSingleNode("/root/Description");
                // A file without /root/Description fails here with a null reference. It is
                // reported below as a processing error.
                m_commandSet.Description = desNode.InnerText;
                ExtractCommandSets(mdCmdSetFile, m_menuItems, m_commandSet.MenuItems);
                ExtractCommandSets(mdCmdSetFile, m_generalCommandNode, m_commandSet.CommonCommands);
                ExtractCommandSets(mdCmdSetFile, m_startCommandNode, m_commandSet.StartCommands);
                ExtractCommandSets(mdCmdSetFile, m_stopCommandNode, m_commandSet.StopCommands);
                ExtractDynamicCommandSets(mdCmdSetFile, m_dynCmds, m_commandSet.DynamicCommands);
            }
            catch (Exception excp)
            {
                // Every failure, including a missing node, a missing attribute or a duplicate
                // dynamic command name, reaches the caller as an XtractorException carrying only
                // the inner message.
                throw new XtractorException("Error processing the Command File: " + excp.Message); 
            }
        }

        /// <summary>
        /// Helper method to extract model commands
        /// </summary>
        private void ExtractCommandSets(XmlDocument xmlDoc,
                                        String nodeInfo, 
                                        List<String> cmdSetList)
        {
            foreach (XmlNode node in xmlDoc.SelectNodes(nodeInfo))
            {
                cmdSetList.Add(node.InnerText);
            }
        }

        /// <summary>
        /// Extracts the dynamic commands which are commands that need the
        /// user input as one of their parameters and the commands itself
        /// is decided on the fly based on whether the user inputted value.
        /// </summary>
        private void ExtractDynamicCommandSets(XmlDocument xmlDoc,
                                               String nodeInfo, 
                                               Dictionary<String, String> cmdSetList)
        {
            foreach (XmlNode node in xmlDoc.SelectNodes(nodeInfo))
            {
                // Each matched element must carry both cmdName and cmdValue attributes. A repeated
                // cmdName makes Dictionary.Add throw.
                cmdSetList.Add(node.Attributes["cmdName"].Value,
                               node.Attributes["cmdValue"].Value);
            }
        }

        /// <summary>
        /// Implementation of IDisposable pattern
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private bool m_disposed;
        public virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                // On the finalizer path the managed stream is left alone, because it may already
                // have been finalized.
                if (disposing)
                {
                    if (m_xmlMemStream != null)
                    {
                        m_xmlMemStream.Dispose();
                    }
                }
            }
            m_disposed = true;
        }

        //Finalizer
        ~CommandListHandler() { Dispose(false); }
    }
}
