/*
 * Turns skill types into registered functions. The skill loader supplies the types, and each one
 * is created with its parameterless constructor. Some skills, chosen by class name, then receive
 * the instruction worker, an audio worker, an output folder or a new memory worker. Every method
 * carrying FunctionAttribute is wrapped as a native function bound to that instance and registered
 * in the store.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ValteTor.Core.Function;
using ValteTor.Skill;
using ValteTor.Skill.Loader;

namespace ValteTor.Core.Worker;

public static class NativeFunctionLoader
{
    public static void Load(InstructionWorker instructionWorker, ISkillStore skillStore)
    {
        var skills = NativeSkillLoader.Load(skillStore);
        LoadSkill(instructionWorker, skills, skillStore);
    }

    private static void LoadSkill(InstructionWorker instructionWorker, List<Type> skills, ISkillStore skillStore)
    {
        foreach (var skillType in skills)
        {
            // Activator needs a public parameterless constructor. A type without one throws here,
            // which stops the loading of the remaining types.
            var instance = Activator.CreateInstance(skillType);
            if (instance != null)
            {
                string typeName = instance.GetType().Name;
                // Matching is by exact class name. The type pattern in each case then gives the
                // typed variable, so a matching name with a different type receives nothing.
                switch (typeName)
                {
                    case "DoctorKSkill":
                    case "ProfessorHaSkill":
                    case "ProfessorNaSkill":
                    case "ProfessorChaSkill":
                    case "BulletproofSkill":
                    case "OgilvianSkill":
                    case "PeterSkill":
                        // Each of these gets the instruction worker only if it derives from
                        // CopilotAgent.
                        if (instance is CopilotAgent copilotAssistant)
                        {
                            copilotAssistant.SetInstructionWorker(instructionWorker);
                        }
                        break;
                    case "StoryCasterSkill":
                        if (instance is StoryCasterSkill storyCasterSkill)
                        {
                            storyCasterSkill.SetInstructionWorker(instructionWorker);
                            // The audio worker is built for text-to-speech, and the skill's files
                            // go to the instruction worker's output folder.
                            storyCasterSkill.SetAudioWorker(AIWorkerBuilder.BuildAudioWorker(new AIWorkEnv { ServiceType = AIServiceTypeKind.Tts }));
                            storyCasterSkill.SetOutputFolderPath(instructionWorker.WorkEnv.OutputFolderPath);
                        }

                        break;
                    case "PromptSkill":
                        if (instance is PromptSkill promptSkill)
                        {
                            promptSkill.SetInstructionWorker(instructionWorker);
                        }

                        break;
                    case "MemorySkill":
                        if (instance is MemorySkill memorySkill)
                        {
                            // The memory worker is built from the instruction worker's environment
                            // and stored on both the worker and the skill, so the main window's
                            // memory screen can reach it.
                            memorySkill.SetMemoryWorker(instructionWorker.MemoryWorker = AIWorkerBuilder.BuildMemoryWorker(instructionWorker.WorkEnv));
                        }

                        break;
                }

                // Static methods are included too. Without DeclaredOnly, public methods inherited
                // from base classes are also scanned.
                var methods = skillType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static);
                foreach (var method in methods)
                {
                    var methodAttribute = method.GetCustomAttribute<FunctionAttribute>();
                    if (methodAttribute!=null)
                    {
                        // The skill's class name is passed as the skill name of every function it
                        // registers.
                        var function = NativeFunction.FromNativeMethod(method, instance, skillType.Name);
                        skillStore.RegisterSkillFunction(function);
                    }
                }
            }
        }
    }
}
