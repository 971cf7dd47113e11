/*
 * Carries progress counts as an output command: answered, total, correct and incorrect questions.
 * Execute does nothing with the view and returns 1.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;

    public class ChangeProgresstOC : OutputCommand
    {
        public ChangeProgresstOC(int responsedQuestions, int totalQuestions, int correctAnswers, int incorrectAnswers)
        {
            this.responsedQuestions = responsedQuestions;
            this.totalQuestions = totalQuestions;
            this.correctAnswers = correctAnswers;
            this.incorrectAnswers = incorrectAnswers;
        }

        public int correctAnswers { get; set; }

        public int incorrectAnswers { get; set; }

        public int responsedQuestions { get; set; }

        public int totalQuestions { get; set; }

        public override string ToString()
        {
            // For 3 answered out of 10 this gives "ChangeProgresstOC:3 from 10". The correct and
            // incorrect counts are not included.
            return string.Format("{0}:{1} from {2}", GetType().Name, responsedQuestions, totalQuestions);
        }

        protected override float Execute(View view)
        {
            return 1.0f;
        }
    }
}
