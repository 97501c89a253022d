/*
 * Training content record that keeps the raw JSON text for its content and exam next to their
 * deserialized objects.
 */
using Newtonsoft.Json;
using Pelberia.Mobile.ContentOptions;

namespace Pelberia.Mobile.Models
{
    public class ContentModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int TrainingId { get; set; }
        public string ContentRaw { get; set; }
        public ContentBase ContentBase { get; set; }
        public string ExamRaw { get; set; }
        public Exam Exam { get; set; }

        /// <summary>
        /// Null input returns null without calling Newtonsoft, and malformed JSON makes
        /// DeserializeObject throw. Neither helper fills ContentBase or Exam, so callers must
        /// assign the result.
        /// </summary>
        public static ContentBase GetContentBase(string contentRaw)
        {
            return contentRaw == null ? null : JsonConvert.DeserializeObject<ContentBase>(contentRaw);
        }

        /// <summary>
        /// Follows the same null rule as GetContentBase, applied to the exam JSON.
        /// </summary>
        public static Exam GetExam(string examRaw)
        {
            return examRaw == null ? null : JsonConvert.DeserializeObject<Exam>(examRaw);
        }
    }
}
