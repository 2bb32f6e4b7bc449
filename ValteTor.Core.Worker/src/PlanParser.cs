/*
 * Reads the planner's XML answer into a plan:
 *   <plan><function.Skill.Name input="..." name="..." setContextVariable="X"/>...</plan>
 * Each element becomes a step bound to that store function; input is the step's input,
 * setContextVariable and appendToResult name its outputs, other attributes are its parameters.
 */
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using ValteTor.Core.Exception;

namespace ValteTor.Core.Worker;

public static class PlanParser
{
    private const string FUNCTION_PREFIX = "function.";

    /// <summary>
    /// Adds steps to the given plan in document order. With allowMissingFunctions set, elements
    /// naming unknown functions are skipped instead of throwing.
    /// </summary>
    public static void ToPlanFromXml(string xml, Plan plan, bool allowMissingFunctions = false)
    {
        // The lazy match runs from the first <plan to the nearest </plan>, so prose around the XML
        // is ignored. The \b keeps out names such as <planner.
        var planXml = Regex.Match(xml, @"<plan\b.*?</plan>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        if (!planXml.Success)
        {
            throw new CoreException("The plan has no <plan> element.");
        }

        XElement planElement;
        try
        {
            planElement = XElement.Parse(planXml.Value);
        }
        catch (XmlException e)
        {
            throw new CoreException("The plan is not valid XML.", e);
        }

        // Only direct children whose local name starts with the prefix become steps. Any other
        // element is ignored.
        foreach (var element in planElement.Elements().Where(e => e.Name.LocalName.StartsWith(FUNCTION_PREFIX)))
        {
            var fullName = element.Name.LocalName[FUNCTION_PREFIX.Length..];
            // The last dot splits the name, so "Text.Summarize" gives skill "Text" and function
            // "Summarize". A name with no dot, or only a leading dot, finds nothing.
            var separator = fullName.LastIndexOf('.');
            var function = separator > 0
                ? AIWorkEnv.SkillStore?.FindFunction(fullName[..separator], fullName[(separator + 1)..])
                : null;
            if (function is null)
            {
                if (allowMissingFunctions)
                {
                    continue;
                }

                throw new CoreException($"Failed to find function '{fullName}' in the skill store.");
            }

            var step = new PlanStep(function);
            foreach (var attribute in element.Attributes())
            {
                switch (attribute.Name.LocalName)
                {
                    case "input":
                        step.InputParameterValue = attribute.Value;
                        break;
                    case "setContextVariable":
                    case "appendToResult":
                        // Both attributes add an output name, in attribute order.
                        step.Outputs.Add(attribute.Value);
                        break;
                    default:
                        // Any other attribute becomes a named parameter with its literal value.
                        // For example, name="x" gives PlanParameter("name", "x").
                        step.Parameters.Add(new PlanParameter(attribute.Name.LocalName, attribute.Value));
                        break;
                }
            }

            plan.Steps.Add(step);
        }
    }
}
