/*
 * The table document holds the table container and a per-question time limit. The selected table
 * id is marked NoSerialization.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;

    public class TableDocument : Document
    {
        public TableDocument()
        {
        }

        public float maxTimePerQuestion { get; set; }

        public TableContainer tables { get; set; }

        [NoSerialization]
        public int selectedTableId { get; set; }

        public static Document Test_Create()
        {
            TableDocument result = new TableDocument();
            // History is initialized before tables and settings are filled in.
            result.InitHistory();

            result.tables = TableContainer.Test_Create();
            result.maxTimePerQuestion = 30;

            return result;
        }
    }
}
