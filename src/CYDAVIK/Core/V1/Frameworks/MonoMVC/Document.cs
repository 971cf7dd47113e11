/*
 * Holds per-document settings and an undo history of input commands, with a pointer at the current
 * entry. Adding a command first drops any entries above the pointer, which are those left after an
 * undo. It then appends the new command, moves the pointer to it and trims the oldest entries past
 * maxCommandInHistory, letting each released command free its memory.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.Core.Synapse.V1;
using UnityEngine;
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class Document : SerializableObject
    {
        public Document()
        {
			maxCommandInHistory = 10;
			history = new List<InputCommand>();
        }
        public int currentLevelDifficulty { get; set; }
        public int levelDifficultiesCount { get; set; }
        [NoSerialization]
        public List<InputCommand> history { get; set; }
        [NoSerialization]
        public int historyPointer { get; set; }
        public int maxCommandInHistory { get; set; }

        public void InitHistory()
        {
            history = new List<InputCommand>();
            historyPointer = 0;
        }
        public static Document Create_TestBaseDocument(){
            Document doc = new Document();
            doc.InitHistory();
            return doc;
        }
        /// <summary>
        /// Example: with five entries and the pointer at 2, indices 4 and 3 are removed from the
        /// end and one ReleaseMemorySC is sent; the pointer is set to the last index either way.
        /// </summary>
        public void ClearUnExecutedCommandFromHistoryBehindPointer()
        {
            if (history.Count == 0)
                return;
            if (historyPointer < history.Count - 1)
            {
                for (int i = history.Count - 1; i > historyPointer; i--)
                {
                    
                    history[i].PrepareToReleaseUnExecuted();
                    history.RemoveAt(i);

                }
                m_isClearingMemory = true;
                Transmitter.instance.Send(new ReleaseMemorySC(true, false, false));
            }

            historyPointer = history.Count - 1;
        }
        private void ClearExecutedCommandFromHistoryAfterIndex(int indexMax)
        {
            for (int i = history.Count - 1; i >= 0; i--)
            {
                if (i > indexMax)
                {
                    history[i].PrepareToReleaseExecuted();
                    history.RemoveAt(i);
                }
            }

            historyPointer = history.Count - 1;
        }
        private bool m_isClearingMemory = false;
        public void AddCommandToHistory(InputCommand inputeCommand)
        {
            // A limit of 0 keeps no history: the command releases itself and is not stored.
            if (maxCommandInHistory == 0)
            {
                inputeCommand.PrepareToReleaseExecuted();
                return;
            }
            ClearUnExecutedCommandFromHistoryBehindPointer();

            history.Add(inputeCommand);
			historyPointer = history.Count - 1;
            m_isClearingMemory = false;
            // Example: a limit of 10 and 11 entries removes index 0 and moves the pointer from 10
            // to 9; each removal also forces a garbage collection and unloads unused assets.
            while (history.Count > maxCommandInHistory && history.Count > 0)
            {
                history[0].PrepareToReleaseExecuted();
                history[0].ReleaseMemory();
                history.RemoveAt(0); 
                historyPointer--;
                System.GC.Collect();
                Resources.UnloadUnusedAssets();

            }
        }
    }
}
