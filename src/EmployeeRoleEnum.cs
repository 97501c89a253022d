namespace Pelberia.Mobile
{
    // Valeurs de User.EmployeeRoleId; Surintendant est l'orthographe française de Superintendent.
    public enum EmployeeRoleEnum
    {
        Foreman = 1,
        Superintendent = 2,
        /// <summary>
        /// Alias of value 2; formatting 2 may print either name.
        /// </summary>
        Surintendant = Superintendent,
        SuperintendentHelper = 3,
        HSE = 4
    }
}
