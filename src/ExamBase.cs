/*
 * Base type carrying an integer Version, inherited by Exam.
 */
using System;

namespace Pelberia.Mobile
{
    public class ExamBase
    {
        public int Version { get; set; }
    }
}
