/*
 * A Download of a patch file, applied after downloading by an outside handler registered on the
 * static PatchRequest event. Launch raises that event with the target file, then compares the MD5
 * of the output file with the expected post-patch hash; on a match it deletes the original target.
 * Once Launch has run, PatchStatus returns the recorded result. Before that, it reports Successful
 * when the target already has the post-patch hash.
 */
using System;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public class Patch : Download
    {
        /// <summary>
        /// Static, so one handler list is shared by every Patch instance.
        /// </summary>
        private static PatchEventHandler patchRequest;

        public static event PatchEventHandler PatchRequest 
        {
            add { patchRequest += value; }
            remove { patchRequest -= value; }
        }

        private string m_targetFile = string.Empty;
        private string m_postPatchMD5Hash = string.Empty;
        private string m_outputFilename = string.Empty;
        private PatchStatus m_status = PatchStatus.Primed;

        public Patch(Uri uri, string destinationFolder, string md5Hash, string targetFile, string outputFilename, string postPatchMD5Hash)
            : base(uri, destinationFolder, md5Hash, FileType.Patch)
        {
            m_outputFilename = outputFilename;
            m_targetFile = targetFile;
            // Upper-cased once here and later compared directly with GetHash output.
            m_postPatchMD5Hash = postPatchMD5Hash.ToUpper();
        }

        public PatchStatus PatchStatus
        {
            get
            {
                // A result recorded by Launch takes precedence over any check on disk.
                if (m_status != PatchStatus.Primed)
                    return m_status;

                if (!System.IO.File.Exists(m_targetFile))
                    return PatchStatus.TargetFileNotFound;

                if (Download.GetHash(m_targetFile) == m_postPatchMD5Hash)
                    return PatchStatus.Successful;

                return PatchStatus.Primed;
            }
        }

        public bool Launch()
        {
            if (patchRequest == null)
                throw new Exception("Cannot patch because no handler has been attatched.");

            PatchEventArgs patchArgs = new PatchEventArgs(m_targetFile);
            patchRequest(this, patchArgs);

            // A cancelled handler and a mismatched output hash both record Failed. The return
            // value reflects only whether the handler cancelled.
            if (!patchArgs.Cancel && Download.GetHash(m_outputFilename) == m_postPatchMD5Hash)
            {
                // Only the original target is deleted. The output file stays where the handler
                // wrote it.
                System.IO.File.Delete(m_targetFile);
                m_status = PatchStatus.Successful;
            }
            else
            {
                m_status = PatchStatus.Failed;
            }

            return !patchArgs.Cancel;
        }

        public string TargetFilename
        {
            get { return m_targetFile; }
        }

        public string OutputFileName
        {
            get { return m_outputFilename; }
        }
    }
}
