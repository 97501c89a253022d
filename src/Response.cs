/*
 * One answer choice, linked to its question by QuestionId and marked by Correct.
 */
using System;

namespace Pelberia.Mobile
{
    public class Response
    {
        public bool Correct { get; set; }
        public Guid Id { get; set; }
        public Guid QuestionId { get; set; }
        public string ResponseChoice { get; set; }
    }
}
