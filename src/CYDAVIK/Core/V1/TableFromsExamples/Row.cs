/*
 * A serializable container of cells, identified by an id.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;

    public class Row : SerializableContainer<Cell>
    {
        public Row()
        {
        }

        public Row(int id)
        {
            this.id = id;
        }
    }
}
