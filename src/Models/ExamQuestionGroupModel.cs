/*
 * Holds five exam question identifiers as Guids in fixed numbered slots.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class ExamQuestionGroupModel
    {
        public Guid Question01Id { get; set; }
        public Guid Question02Id { get; set; }
        public Guid Question03Id { get; set; }
        public Guid Question04Id { get; set; }
        public Guid Question05Id { get; set; }
    }
}
