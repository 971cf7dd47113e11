/*
 * Output command that carries one Table to display; Execute returns 1 without using the view.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;


    public class ShowTableOC : OutputCommand
    {
        public ShowTableOC(Table questionCard)
        {
            this.questionCard = questionCard;
        }

        public Table questionCard { get; set; }

        public override string ToString()
        {
            // Calls the table's ToString, so questionCard must not be null here.
            return string.Format("{0}:{1}", GetType().Name, questionCard.ToString());
        }

        protected override float Execute(View view)
        {
            return 1f;
        }
    }
}
