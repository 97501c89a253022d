/*
 * Holds one user's progress record on a content item: playback position against total length, view
 * and quiz flags, score fields, five question ids with nullable outcomes, a log date and an
 * abandonment flag. ResetUserContent starts a new attempt by issuing a fresh ContextId and
 * clearing the quiz click, the test outcome, result, points and sequence. It leaves position, view
 * completion, abandonment and the question fields untouched.
 */
using System;

namespace Pelberia.Mobile
{
    public class UserContentModel
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        public int ContentId { get; set; }
        public Guid ContextId { get; set; }
        public bool QuizClicked { get; set; }
        public long ContentPosition { get; set; }
        public long TotalContent { get; set; }
        public bool CompletedView { get; set; }
        public bool TestComplete { get; set; }
        public bool TestSuccess { get; set; }
        /// <summary>
        /// Null means no score yet, and ResetUserContent returns Result, Points and Sequence to
        /// null.
        /// </summary>
        public int? Result { get; set; }
        public int? Points { get; set; }
        public int? Sequence { get; set; }
        public DateTime LogDate { get; set; }
        public bool IsAbandonment { get; set; }
        public Guid Question01Id { get; set; }
        public Guid Question02Id { get; set; }
        public Guid Question03Id { get; set; }
        public Guid Question04Id { get; set; }
        public Guid Question05Id { get; set; }
        public bool? Question01Success { get; set; }
        public bool? Question02Success { get; set; }
        public bool? Question03Success { get; set; }
        public bool? Question04Success { get; set; }
        public bool? Question05Success { get; set; }

        public void ResetUserContent()
        {
            ContextId = Guid.NewGuid();
            QuizClicked = false;
            TestComplete = false;
            TestSuccess = false;
            Result = null;
            Points = null;
            Sequence = null;
        }
    }
}
