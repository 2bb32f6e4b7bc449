/*
 * Scans all loaded assemblies for types in the skill namespace whose name contains the postfix,
 * creates one instance per type, and registers each of that type's function-marked public methods
 * in the store under the type's name.
 */
namespace ValteTor.Skill;

using ValteTor.Core;
using ValteTor.Core.Function;
using System.Reflection;

public static class NativeFunctionLoader
{
    private const string SKILL_NAMESPACE = "ValteTor.Skill";
    private const string TYPE_NAME_POSTFIX = "Skill";

    public static void Load(ISkillStore skillStore)
    {
        var skillTypes = AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(assembly => assembly.GetTypes())
            .Where(type => type.Namespace == SKILL_NAMESPACE && type.Name.Contains(TYPE_NAME_POSTFIX))
            .ToList();

        LoadSkill(skillTypes, skillStore);
    }

    private static void LoadSkill(List<Type> skills, ISkillStore skillStore) 
    {
        foreach (var skill in skills) 
        {
            // One instance is shared by all of a type's functions, and static methods receive it
            // too.
            var skillInstance = Activator
                .CreateInstance(skill);

            foreach (var method in skill.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)) 
            {
                if (method.GetCustomAttribute<FunctionAttribute>() is null)
                {
                    continue;
                }

                SkillFunction skillFunction = NativeFunction
                    .FromNativeMethod(method, skillInstance, skill.Name);

                skillStore.RegisterSkillFunction(skillFunction);
            }
        }
    }
}
