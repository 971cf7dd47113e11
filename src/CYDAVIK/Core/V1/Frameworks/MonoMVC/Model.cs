/*
 * Applies input commands to the active document and produces output commands. Commands that belong
 * in history are recorded in the document's history before being invoked, and the command's result
 * is returned. Other methods supply the output commands sent at model start, document start and
 * document end, and set the current difficulty. Subclasses override GetRecomendedDocumentType; the
 * base logs an error and returns Document.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC{
    public class Model : SerializableObject{
        
        public Model()
        {
            maxNumberOpenedDocument = 25;
        }
         [NoSerialization]
        public Document activeDocument { get; set; }
        public int maxNumberOpenedDocument { get; set;}
        public virtual List<OutputCommand> EvaluateInputCommand(InputCommand command)
        {
            // Recording happens before Invoke, so the history already includes the command while
            // it runs.
            if (command.IsCommandForHistory())
            {
                activeDocument.AddCommandToHistory(command);
            }
            return command.Invoke(this);
        }
        public virtual List<OutputCommand> GetStartModelCommands()
        {
            return new List<OutputCommand>() { new UpdateModelOC(this) };
        }
        public virtual List<OutputCommand> GetStartDocumentCommands()
        {
            return new List<OutputCommand>() { new UpdateHistoryOC(activeDocument.history, activeDocument.historyPointer) };
        }
        public virtual List<OutputCommand> GetEndDocumentCommands()
        {
            return new List<OutputCommand>() { new ShowMessageOC("Notify","The End") };
        }
        public virtual List<OutputCommand> GetChangeLevelDifficultyCommands(int levelDifficulty)
        {
            activeDocument.currentLevelDifficulty= levelDifficulty;
            return new List<OutputCommand>();
        }
        
        public virtual Type GetRecomendedDocumentType(){
            Debug.LogError("You need override this function for each Model");
            return typeof(Document);
        }
    }
}
