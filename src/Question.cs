/*
 * Describes one exam question by its id, image URL, text, question type and its list of possible
 * responses.
 */
using System;
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class Question
    {
        public Guid Id { get; set; }
        public string ImageUrl { get; set; }
        public string QuestionText { get; set; }
        public QuestionType QuestionType { get; set; }
        public List<Response> Responses { get; set; }
    }
}
