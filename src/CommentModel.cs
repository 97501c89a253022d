/*
 * CommentType and RelatedId together point to the commented item. Details holds text entries with
 * usernames, and the remaining fields carry the display name and profile picture.
 */
using System;
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class CommentModel
    {
        public int Id { get; set; }
        public bool IsActive { get; set; }
        public CommentTypeEnum CommentType { get; set; }
        public int RelatedId { get; set; }
        public DateTime CreatedOn { get; set; }
        public List<CommentDetailModel> Details { get; set; }
        public string CompleteName { get; set; }
        public bool HasProfilePicture { get; set; }
        public string ProfilePicture { get; set; }
    }
}
