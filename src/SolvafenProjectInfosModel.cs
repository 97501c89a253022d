namespace Pelberia.Mobile
{
    public class SolvafenProjectInfosModel
    {
        public int SolvafenId { get; set; }
        public string ProjectCode { get; set; }
        // Null tant que les informations après la sortie n'ont pas été données.
        public string Remarks { get; set; }
        /// <summary>
        /// This value is stored as given. Nothing here builds it from the other fields.
        /// </summary>
        public string CompleteProjectInfos { get; set; }
    }
}
