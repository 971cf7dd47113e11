/*
 * A serializable container of tables, with a factory that builds sample data.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;

    public class TableContainer : SerializableContainer<Table>
    {
        public TableContainer()
        {
        }

        public static TableContainer Test_Create()
        {
            TableContainer container = new TableContainer();
            // Pre-increment gives the three tables ids 1, 2 and 3, with protoIds 19, 20 and 21.
            // Each table gets four empty rows with ids 0 to 3.
            int id = 0;

            Table table = new Table(++id, 19);
            table.name = "First table";
            table.Add(new Row(0));
            table.Add(new Row(1));
            table.Add(new Row(2));
            table.Add(new Row(3));
            container.Add(table);

            Table table1 = new Table(++id, 20);
            table1.name = "Second table";
            table1.Add(new Row(0));
            table1.Add(new Row(1));
            table1.Add(new Row(2));
            table1.Add(new Row(3));
            container.Add(table1);

            Table table2 = new Table(++id, 21);
            table2.name = "Third table";
            table2.Add(new Row(0));
            table2.Add(new Row(1));
            table2.Add(new Row(2));
            table2.Add(new Row(3));
            container.Add(table2);
            return container;
        }
    }
}
