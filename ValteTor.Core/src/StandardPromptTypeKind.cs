namespace ValteTor.Core
{
    /// <summary>
    /// Standard prompt id of pre-defined GenerationConfigurations which can be parametrized to make them more user-friendly
    /// </summary>
    public enum StandardPromptTypeKind
    {
        Generation,
        GenerationWithProfessorHa,
        GenerationWithProfessorNa,
        GenerationWithProfessorCha,
        GenerateWithCanva,
        GenerateWithSimula,
        GenerateWithPromptius,
        GenerateWithBulletProof,
        GenerateWithOgilvian,
        GenerateWithGamma,
        GenerateWithMemoir,
        GenerateWithEuclid,
        GenerateWithPeter,
        GenerateWithPython
    }
}
