/*
 * Builds a plan from an XML answer: RunAsync runs the PlanNavigator function with the goal
 * variables, checks the answer is not blank, then has PlanParser fill the plan from that XML and
 * stores the plan on the worker.
 */
using ValteTor.Core.Function;
using ValteTor.Core.Exception;

namespace ValteTor.Core.Worker
{
    public class PlanNavigatorWorker : PlanWorker
    {


        private const string FUNCTION_NAME = "PlanNavigator";


        public PlanNavigatorWorker(AIWorkEnv workEnv) : base(workEnv)
        {
        }


        public override async Task<Plan> RunAsync(PlanBuildRequest request)
        {

            //设置skill名称、函数名称、函数参数
            SemanticFunction semanticFunction = FindFunction(SKILL_NAME, FUNCTION_NAME);

            //创建plan对象
            Plan plan = new Plan(semanticFunction.SkillName, semanticFunction.Name, semanticFunction.Description, semanticFunction.PromptTemplate, new PlanChatHistory());

            //准备变量
            BuildVariables(request.Goal, request.ExcludedFunctions);

            //处理请求
            ChatHistory chatHistory = await semanticFunction.RunAsync(
               this.LLMServiceConnector,
               request.ServiceSetting,
               plan.ChatHistory
           );

            // plan.Content reads plan.ChatHistory, which is not reassigned here, so the parse sees
            // this answer only if the function adds it to the history object it was given.
            Verifier.NotNullOrWhitespace(chatHistory.LastContent.Content, "chatHistory.LastContent.Content");


            try
            {

                // The response from the planner should be an XML string.
                PlanParser.ToPlanFromXml(plan.Content.Trim(), plan, false);

            }
            catch (CoreException e)
            {
                // The message carries the goal and the model's raw answer and keeps the parser
                // error as the inner exception; other exception types pass through unwrapped.
                throw new CoreException(
                    "Unable to create plan for goal with available functions.\nGoal:" + request.Goal
                    + "\nFunctions:\n" + plan.Content, e);
            }

            this.Plan = plan;
            return plan;
        }
    }
}
