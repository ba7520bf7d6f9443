/*
 * Collects log entries in a queue, both from Unity's log callback and from explicit Add calls. The
 * first time network output is requested, it unsubscribes both handlers. It then drains the queue,
 * appending each entry as its own LogMessage FlatBuffer frame, so only entries queued before that
 * first request are sent.
 */
using FBOutput;
using FlatBuffers;
using NetMQ;
using System.Collections.Generic;
using UnityEngine;


namespace RALSADEX
{
	public class AssetBundleReporter
	{
		private Queue<Report> reports = new Queue<Report>();

		public AssetBundleReporter()
		{
			Application.logMessageReceived += HandleLog;
			NetworkManager.getOutputData += GetOutputData;
		}

		public void Add(MessageType type, string report)
		{
			reports.Enqueue(new Report(type, report));
		}

		private void GetOutputData(ref NetMQMessage data)
		{
			// Unsubscribing here makes the flush one-shot: Unity logs after this point are not
			// captured and this method won't run again.
			Application.logMessageReceived -= HandleLog;
			NetworkManager.getOutputData -= GetOutputData;

			while (reports.Count > 0)
			{
				FlatBufferBuilder fbb = new FlatBufferBuilder(1);
				// Every frame carries an empty id string; only the type and text vary.
				StringOffset idOffset = fbb.CreateString("");

				Report report = reports.Dequeue();
				StringOffset reportOffset = fbb.CreateString(report.report);
				LogMessage.FinishLogMessageBuffer(fbb, LogMessage.CreateLogMessage(fbb, report.type, idOffset, reportOffset));

				data.Append(fbb.SizedByteArray());
			}
		}

		private void HandleLog(string logString, string stackTrace, LogType type)
		{
			MessageType mType;
            // Only Log and Warning have their own types; Error, Assert and Exception all become
            // error.
            if (type == LogType.Log)
				mType = MessageType.message;
			else if (type == LogType.Warning)
				mType = MessageType.warning;
			else
				mType = MessageType.error;

			reports.Enqueue(new Report(mType, logString));
		}

        private struct Report
        {
            public MessageType type;
            public string report;

            public Report(MessageType type, string report)
            {
                this.type = type;
                this.report = report;
            }
        }
    }
}
