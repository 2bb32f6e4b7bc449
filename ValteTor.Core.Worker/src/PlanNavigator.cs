/*
 * Plans a goal as a sequence of skill function calls (through its plan worker) and runs the plan
 * step by step with PlanPilot's loop on the main vendor's text connector.
 */
using ValteTor.Core.Worker.Meta;
using ValteTor.Service;

namespace ValteTor.Core.Worker;

public class PlanNavigator(AIWorkEnv workEnv)
    : PlanPilot(workEnv, AIServiceProvider.ProvideTextServiceConnector(Setting.Instance.AIService.Vendor));
