/*
 * Builds a project's worker roster for one date and indexes it several ways for display. The
 * constructor fetches workers from the API client and uses an empty list when none come back. It
 * then groups the same WorkerModel instances by construction role, sector, building and skill, so
 * one worker can appear under several keys. BuildSkills runs last because it reads Workers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile.Views
{
    public class WorkerViewModel : BaseViewModel
    {
        public WorkerViewModel(string projectNumber, DateTime projectDate)
        {
            WorkerModel[] workers = App.DranoLixApiClient.GetWorkerList(projectNumber, projectDate).Data;
            // A null Data array becomes an empty list so the grouping below works on no workers.
            Workers = workers == null ? new List<WorkerModel>() : workers.ToList();

            ConstructionRoles = Workers
                .GroupBy(x => x.ConstructionRoleName)
                .OrderBy(x => x.Key)
                .ToDictionary(x => x.Key, worker => worker.ToList());

            // Workers with a null or empty sector are left out of this index.
            Sectors = Workers.FindAll(x => !string.IsNullOrEmpty(x.Sector))
                .GroupBy(x => x.Sector)
                .OrderBy(x => x.Key)
                .ToDictionary(x => x.Key, worker => worker.ToList());

            Buildings = Workers.FindAll(x => !string.IsNullOrEmpty(x.BuildingName))
                .GroupBy(x => x.BuildingName)
                .OrderBy(x => x.Key)
                .ToDictionary(x => x.Key, worker => worker.ToList());

            // True if at least one worker has BuildingMode set; false for an empty list.
            BuildingMode = Workers.Exists(x => x.BuildingMode);

            Skills = BuildSkills();
        }

        public bool BuildingMode { get; set; }

        public Dictionary<string, List<WorkerModel>> Buildings { get; set; }

        public Dictionary<string, List<WorkerModel>> ConstructionRoles { get; set; }

        public ICommand SectorCommand { get; set; }

        public Dictionary<string, List<WorkerModel>> Sectors { get; set; }

        public SortedDictionary<string, List<WorkerModel>> Skills { get; set; }

        public List<WorkerModel> Workers { get; set; }

        public ICommand WorkersRoleCommand { get; set; }

        public ICommand WorkersSkillCommand { get; set; }

        /// <summary>
        /// Keys are unique skill names kept sorted by the default string comparer; each worker is
        /// added under every skill it lists.
        /// </summary>
        private SortedDictionary<string, List<WorkerModel>> BuildSkills()
        {
            SortedDictionary<string, List<WorkerModel>> skills = new SortedDictionary<string, List<WorkerModel>>();
            Workers.ForEach(x =>
            {
                x.Skills.ForEach(s =>
                {
                    if (!skills.ContainsKey(s.SkillName))
                    {
                        skills.Add(s.SkillName, new List<WorkerModel>());
                    }

                    skills[s.SkillName].Add(x);
                });
            });
            return skills;
        }
    }
}
