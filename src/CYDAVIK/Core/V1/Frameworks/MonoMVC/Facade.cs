/*
 * Single entry point that sends input commands to the current model and their output commands to
 * the current view. Run treats ChangeModelIC commands differently: they are invoked directly with
 * the current model, which may still be null, and the UpdateModelOC in their output replaces the
 * model. Other commands reach the model's EvaluateInputCommand only once a model exists. The
 * instance is created on first access. Release drops it along with the model, view and controller,
 * so the next access to instance builds a fresh, empty Facade.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    //------------------------------------------------------------------Facade
    public class Facade
    {
        //This default folder for A/B testing, use it only for testing new document versions.
        public static String previousScene = "SubjectNavigationScene";
        /// <summary>
        /// Starting value for currentFolderNameABtesting.
        /// </summary>
        public static String defaultFolderNameABtesting = "initialdocs";
        /// <summary>
        /// LoadDocumentIC and LoadModelIC use this subfolder when their own subFoldertName is null
        /// or empty.
        /// </summary>
        public static String currentFolderNameABtesting = "initialdocs";

        public static bool testCreateModelAndDocumentFromCode = true;

        public static SerializationType serializationType = SerializationType.JSON;

        public static Facade instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new Facade();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Becomes true after SetNewModel, including the call FindAndSetNewModel makes for a
        /// non-null UpdateModelOC.
        /// </summary>
        public bool isModelInitialized
        {
            get { return m_currentModel != null; }
        }

        public View currentView
        {
            get { return m_currentView; }
        }

        public SceneController currentController { get; set; }

        /// <summary>
        /// Code still holding the old instance keeps working on it, but that instance no longer has
        /// a model or view.
        /// </summary>
        public void Release()
        {
            m_currentView = null;
            m_currentModel = null;
            currentController = null;
            m_instance = null;
        }

        /// <summary>
        /// The order is: evaluate, log, then queue on the view. With no model and a command that is
        /// not a ChangeModelIC, the empty list still passes through and nothing is queued.
        /// </summary>
        public void Run(InputCommand inputCommand)
        {
            List<OutputCommand> outputCommands = new List<OutputCommand>();

            if (inputCommand is ChangeModelIC)
            {
                // m_currentModel may be null here; the model-changing commands build or load their
                // own model instead of using it.
                outputCommands = inputCommand.Invoke(m_currentModel);
                this.FindAndSetNewModel(outputCommands);
            }
            else if (m_currentModel != null)
            {
                outputCommands = m_currentModel.EvaluateInputCommand(inputCommand);
            }

            this.SaveToCommandLog(inputCommand, outputCommands);

            // Without a view the output commands are dropped.
            if (m_currentView != null)
            {
                m_currentView.AddCommandListToPlayQueue(outputCommands);
            }
        }

        public void Run<T>(T inputCommand) where T : InputCommand
        {
            this.Run((InputCommand)inputCommand);
        }

        [Obsolete("EvaluateInputCommand is deprecated, please use Run instead.")]
        public void EvaluateInputCommand(InputCommand inputCommand)
        {
            this.Run(inputCommand);
        }

        /// <summary>
        /// Queues output commands directly, without going through the model. This requires a view
        /// to have been set with SetNewView.
        /// </summary>
        public void PlayCallBackOutputCommand(List<OutputCommand> outputCommands)
        {
            this.m_currentView.AddCommandListToPlayQueue(outputCommands);
        }

        /// <summary>
        /// Scans every output command. Each non-null UpdateModelOC replaces the model, so with two
        /// of them the later one wins after a warning. A null model is logged and the current model
        /// is kept. A missing UpdateModelOC is logged as an error.
        /// </summary>
        private void FindAndSetNewModel(List<OutputCommand> outputCommands)
        {
            bool isModelFound = false;
            foreach (var command in outputCommands)
            {
                if (command is UpdateModelOC)
                {
                    if (isModelFound == true)
                    {
                        Debug.LogWarning("Updated models several times in one cycle - it does not make sense");
                    }

                    if ((command as UpdateModelOC).model == null)
                    {
                        Debug.LogError("ERROR: Model is empty, Please check it in Steraming Assets or Persistent data path");
                    }
                    else
                    {
                        this.SetNewModel((command as UpdateModelOC).model);
                    }

                    isModelFound = true;
                }
            }

            if (!isModelFound)
            {
                Debug.LogError("ERROR: LoadModelIC was launched, but expected output command UpdateModelOC not found ");
            }
        }

        public void SetNewModel(Model newModel)
        {
            this.m_currentModel = newModel;
        }

        public void SetNewView(View view)
        {
            this.m_currentView = view;
        }

        private void SaveToCommandLog(InputCommand inputCommand, List<OutputCommand> outputCommands)
        {
        }

        /// <summary>
        /// Requires a current model.
        /// </summary>
        public Type GetModelType()
        {
            return this.m_currentModel.GetType();
        }

        /// <summary>
        /// Falls back to the base Document type while no model is set. LoadDocumentIC relies on
        /// this when it has no documentType.
        /// </summary>
        public Type GetRecomendedDocumentType()
        {
            if (m_currentModel == null)
            {
                Debug.LogError("Model not set yet! return defaul type");
                return typeof(Document);
            }

            return this.m_currentModel.GetRecomendedDocumentType();
        }

        private Facade()
        { }

        private static Facade m_instance;

        private Model m_currentModel;

        private View m_currentView;
    }
}
