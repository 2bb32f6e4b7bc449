/*
 * Builds a reason-and-act plan: RunAsync looks up the PaceNavigator function under the worker's
 * skill, wraps it in a Plan with an empty chat history, prepares the goal variables, runs the
 * function against the model service and keeps the returned history on the plan. The tag constants
 * and two regexes describe the answer text: FinalAnswerRegex takes everything after a [FINAL
 * ANSWER] tag joined by underscore, whitespace, hyphen or nothing, and ThoughtRegex lazily takes
 * text up to the next [ACTION] tag or the end.
 */
using ValteTor.Core.Function;
using ValteTor.Memory;
using System.Text.RegularExpressions;
using ValteTor.Core.Exception;

namespace ValteTor.Core.Worker
{

    public class PaceNavigatorPlanWorker : PlanWorker
    {

        private const string FUNCTION_NAME = "PaceNavigator";

        public const string THOUGHT = "[THOUGHT]";
        public const string ACTION = "[ACTION]";
        public const string OBSERVATION = "[OBSERVATION]";
        public const string TRIM_MESSAGE_FORMAT = "... I've removed the first {0} steps of my previous work to make room for the new stuff ...";
        public const string NO_FINAL_ANSWER_FOUND_MESSAGE = "Result not found, review 'stepsTaken' to see what happened.";

        public const string STEP_COUNT = "stepCount";
        public const string STEPS_TAKEN = "stepsTaken";
        public const string ITERATIONS = "iterations";
        private const string FUNCTION_COUNT = "functionCount";

        public PaceNavigatorPlanWorker(AIWorkEnv workEnv) : base(workEnv)
        {
        }


        /// <summary>
        /// The returned history is cast to PlanChatHistory, so any other ChatHistory type throws
        /// InvalidCastException and the worker's Plan stays unchanged.
        /// </summary>
        public override async Task<Plan> RunAsync(PlanBuildRequest request)
        {
            //设置skill名称、函数名称、函数参数
            SemanticFunction semanticFunction = FindFunction(SKILL_NAME, FUNCTION_NAME);

            //创建plan对象
            Plan plan = new Plan(semanticFunction.SkillName, semanticFunction.Name, semanticFunction.Description, semanticFunction.PromptTemplate, new PlanChatHistory());

            //准备变量
            BuildVariables(request.Goal, request.ExcludedFunctions);

            //处理请求
            plan.ChatHistory = (PlanChatHistory)await semanticFunction.RunAsync(
                this.LLMServiceConnector,
                request.ServiceSetting,
                plan.ChatHistory
            );

            // FUNCTION_COUNT is private, so outside this class its key is reachable through this
            // list.
            plan.Outputs = new List<string> { STEP_COUNT, FUNCTION_COUNT, STEPS_TAKEN, ITERATIONS  };

            this.Plan = plan;
            return plan;

        }



        //如果语句中含有 "[FINAL_ANSWER]" 则提取其后的语句
        public static readonly Regex FinalAnswerRegex = new Regex(
            @"\[FINAL[_\s\-]?ANSWER\](?<final_answer>.+)",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        //如果语句中含有 "[THOUGHT] ......语句....[ACTION]" 则提取中间这段语句
        public static readonly Regex ThoughtRegex = new Regex(
            @"(\[THOUGHT\])?(?<thought>.+?)(?=\[ACTION\]|$)", //留意"(?=\[ACTION\]|$)"
            RegexOptions.IgnoreCase | RegexOptions.Singleline);




    }





}
