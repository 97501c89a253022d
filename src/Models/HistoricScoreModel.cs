/*
 * Points logged for a content item within a training, with the time of logging.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class HistoricScoreModel
    {
        public string ContentName { get; set; }
        public DateTime LogDate { get; set; }
        public int Points { get; set; }
        public string TrainingName { get; set; }
    }
}
