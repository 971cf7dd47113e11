/*
 * A serializable container of rows, carrying an id and a protoId.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;

    public class Table : SerializableContainer<Row>
    {
        public Table()
        {
        }

        public Table(int id, int protoId)
        {
            this.id = id;
            this.protoId = protoId;
        }
    }
}
