/*
 * Describes one app version: its label, its news and fixes text, a release or beta status, and a
 * list of changed-info entries, with no logic.
 */
using System.Collections.Generic;
using Pelberia.Mobile.Infrastructure;

namespace Pelberia.Mobile
{
    public class VersionModel
    {
        public string Version { get; set; }
        public string News { get; set; }
        public string Fixes { get; set; }
        public VersionStatusEnum Status { get; set; }
        public List<VersionInfoChangedModel> Infos { get; set; }
    }
}
