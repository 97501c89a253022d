/*
 * Holds a question id with its per-choice results. The constructor starts the list empty, so
 * callers can add without a null check.
 */
using System;
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class ExamResult
    {
        public ExamResult()
        {
            QuestionResults = new List<QuestionResult>();
        }
        public Guid QuestionId { get; set; }
        public List<QuestionResult> QuestionResults { get; set; }
    }
}
