/*
 * Collects, by reflection over the assemblies already loaded, every type whose namespace is
 * exactly ValteTor.Skill and whose name contains Skill anywhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using ValteTor.Core;

namespace ValteTor.Skill.Loader;

/// <summary>
/// Native skill loader which finds the skill types in all loaded assemblies.
/// </summary>
public static class NativeSkillLoader
{
    private const string SKILL_NAMESPACE = "ValteTor.Skill";
    private const string TYPE_NAME_POSTFIX = "Skill";

    /// <summary>
    /// Load native skills from the loaded assemblies.
    /// </summary>
    public static List<Type> Load(ISkillStore skillStore)
    {
        // The exact namespace match leaves out ValteTor.Skill.Loader. An assembly with types that
        // fail to load (ReflectionTypeLoadException) gives the types that did load.
        return AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(assembly =>
            {
                try { return assembly.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { return ex.Types.OfType<Type>().ToArray(); }
            })
            .Where(type => type.Namespace == SKILL_NAMESPACE && type.Name.Contains(TYPE_NAME_POSTFIX))
            .ToList();
    }
}
