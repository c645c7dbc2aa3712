/*
 * The shared transfer queue: FrmMain pushes drive, folder and single-file jobs here.
 */
using System;

namespace SureFile.AppLogic
{
    public class Transfer
    {
        public class TransferDetail
        {
            public enum FinishNoticeTypeEnum
            {
                None,
                Message,
            }

            public enum TransferTypeEnum
            {
                InDirectoryFiles,
                OneFile,
            }

            public FinishNoticeTypeEnum FinishNoticeType;
        }

        public delegate void EventTransferFinish(Transfer sender, TransferDetail detail, int transferCount);
        public event EventTransferFinish OnTransferFinish;

        public Transfer()
        {
        }

        public bool Push(string path, TransferDetail.FinishNoticeTypeEnum finishNoticeType, TransferDetail.TransferTypeEnum transferType)
        {
            return true;
        }

        public void CancelWorker(char driveLetter)
        {
        }
    }
}
