// Stand-in du backend, domaine time : les routes que DranoLixApiClient appelle pour ce domaine.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using Pelberia.Mobile;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.HoursWorkConfirmation;
using Pelberia.Mobile.Models.Request;
using Pelberia.Mobile.Requests;

namespace Pelberia.Server
{
    public static class TimeRoutes
    {
        public static void Map(WebApplication app, ServerState state)
        {
            TimeData Data() => state.Area<TimeData>("time");

            MapPunch(app, state, Data);
            MapSchedule(app, state, Data);
            MapApprobation(app, state, Data);
            MapSaturday(app, state, Data);
            MapConcretePouring(app, state, Data);
            MapTimesheet(app, state, Data);
        }

        public static int Key(DateTime date) => int.Parse(date.ToString("yyyyMMdd"));

        public static DateTime FromKey(int key) => DateTime.ParseExact(key.ToString(), "yyyyMMdd", null);

        public static DateTime Sunday(DateTime date) => date.Date.AddDays(-(int)date.DayOfWeek);

        private static DateTime NextSaturday(DateTime date) => date.Date.AddDays(((int)DayOfWeek.Saturday - (int)date.DayOfWeek + 7) % 7);

        // Pointage : les plages du jour, les projets du jour (lignes d'heures) et les infos après la sortie.
        private static void MapPunch(WebApplication app, ServerState state, Func<TimeData> data)
        {
            app.MapGet("mobile/punches/{username}", (HttpContext context, string username)
                => Api.One(data().PunchOf(ShellRoutes.Self(context, username).Username, DateTime.Today)));

            app.MapGet("mobile/punches/projects/{username}", (HttpContext context, string username) =>
            {
                var time = data();
                var user = ShellRoutes.Self(context, username).Username;
                return Api.Many(time.Lines.Where(l => l.EmployeeNumber == user && l.ProjectDate.Date == DateTime.Today).Select(l => new SolvafenProjectInfosModel
                {
                    SolvafenId = l.Id,
                    ProjectCode = l.ProjectCode,
                    CompleteProjectInfos = l.ProjectCode + " - " + l.ProjectName,
                    Remarks = time.Infos.FirstOrDefault(i => i.SolvafenId == l.Id) is InfoAfterPunchOutModel info ? info.Remarks ?? string.Empty : null
                }));
            });

            app.MapPost("mobile/punches", (HttpContext context) =>
            {
                var time = data();
                var request = context.Body<PunchRequest>();
                var user = ShellRoutes.Self(context, request.Username).Username;
                var now = (int)DateTime.Now.TimeOfDay.TotalSeconds;
                var slots = time.Punches.Where(p => p.Username == user && p.Date == DateTime.Today).ToList();
                var open = slots.FirstOrDefault(p => p.End == null);
                if (request.IsIn == (open != null) || (request.SolvafenId.HasValue && !time.Lines.Any(l => l.Id == request.SolvafenId && l.EmployeeNumber == user)))
                {
                    return Api.Json(new ResultData<PunchModel> { Result = Result.Error, ErrorMessage = "Invalid punch", Data = new PunchModel { PunchErrorCodeEnum = PunchErrorCodeEnum.InvalidData } });
                }

                if (request.IsIn)
                {
                    time.Punches.Add(new PunchRecord { Username = user, Date = DateTime.Today, SolvafenId = request.SolvafenId, ProjectCode = request.ProjectCode, Start = now, Location = request.Location?.Status });
                }
                else
                {
                    open.End = Math.Max(now, open.Start.Value);
                    if (time.Lines.FirstOrDefault(l => l.Id == open.SolvafenId) is HoursWorkedApprobationModel line)
                    {
                        line.TimeStartAM = TimeSpan.FromSeconds(open.Start.Value).ToString(@"hh\:mm\:ss");
                        line.TimeEndPM = TimeSpan.FromSeconds(open.End.Value).ToString(@"hh\:mm\:ss");
                        line.WorkedTime = Math.Round((decimal)(open.End.Value - open.Start.Value) / 3600m, 2);
                    }
                }

                return Api.One(time.PunchOf(user, DateTime.Today));
            });

            app.MapGet("mobile/punches/info-after-punch-out/{solvafenId:int}", (HttpContext context, int solvafenId) =>
            {
                var time = data();
                var line = time.LineOf(context.Caller(), solvafenId, false);
                var info = time.Infos.FirstOrDefault(i => i.SolvafenId == solvafenId) ?? throw new KeyNotFoundException("No info after punch out " + solvafenId);
                info.SolvafenStatus = line.Status;
                return Api.One(info);
            });

            app.MapPost("mobile/punches/info-after-punch-out", (HttpContext context) => SaveInfo(context, data(), true));
            app.MapPut("mobile/punches/info-after-punch-out", (HttpContext context) => SaveInfo(context, data(), false));

            // Heures de la semaine (dimanche..samedi) : les plages fermées de chaque jour, sans pause quand la sortie le dit.
            app.MapGet("mobile/timesheet-site/hours-worked/factory/employee/{username}/week/{sundayKey:int}", (HttpContext context, string username, int sundayKey) =>
            {
                var time = data();
                var user = ShellRoutes.Self(context, username).Username;
                var sunday = FromKey(sundayKey);
                return Api.Many(time.Punches.Where(p => p.Username == user && p.End != null && p.Date >= sunday && p.Date < sunday.AddDays(7))
                    .GroupBy(p => p.Date).OrderBy(g => g.Key).Select(g => new HoursWorkedConfirmationFactoryModel
                    {
                        DateKey = Key(g.Key),
                        WorkedTime = Math.Round(g.Sum(p => (decimal)(p.End.Value - p.Start.Value)) / 3600m, 2),
                        NoBreak = g.Any(p => time.Infos.Any(i => i.SolvafenId == p.SolvafenId && i.BreakTakenCount == 0))
                    }));
            });

            app.MapPost("mobile-dispatch/hours-worked/{username}/filter", (HttpContext context, string username) =>
            {
                var user = ShellRoutes.Self(context, username).Username;
                var date = context.Body<FilterRequest>().DateChoose.Date;
                return Api.Many(data().Lines.Where(l => l.EmployeeNumber == user && l.ProjectDate.Date == date).Select(l => new HoursWorkedModel
                {
                    ProjectNumber = l.ProjectCode,
                    ProjectName = l.ProjectName,
                    ProjectDate = l.ProjectDate,
                    ConstructionRoleName = l.ConstructionRoleName,
                    ActivityName = l.ActivityName,
                    WorkedTime = l.WorkedTime,
                    TransportTimeGainStr = l.TransportTimeGainStr,
                    AmountParkingGain = l.AmountParkingGain,
                    IsPension = l.IsPension
                }));
            });

            app.MapGet("mobile-dispatch/hours-worked/{username}/calendar/{dateKey:int}", (HttpContext context, string username, int dateKey) =>
            {
                var user = ShellRoutes.Self(context, username).Username;
                var lines = data().Lines.Where(l => l.EmployeeNumber == user).ToList();
                return Api.Many(Week(dateKey, d => (lines.Any(l => l.ProjectDate.Date == d), false)));
            });
        }

        private static IResult SaveInfo(HttpContext context, TimeData time, bool add)
        {
            var info = context.Body<InfoAfterPunchOutModel>();
            var line = time.LineOf(context.Caller(), info.SolvafenId, false);
            if (line.Status != ApprobationStatusEnum.InProgress || add == time.Infos.Any(i => i.SolvafenId == info.SolvafenId))
            {
                return Api.Fail<bool>("Info after punch out cannot be saved");
            }

            time.Infos.RemoveAll(i => i.SolvafenId == info.SolvafenId);
            time.Infos.Add(info);
            line.AmountParkingGain = info.ParkingAmount;
            line.LunchBreak = info.LunchTaken == true;
            line.AmBreak = info.BreakTakenCount >= 1;
            line.PmBreak = info.BreakTakenCount >= 2;
            return Api.One(true);
        }

        // Les 7 jours de la semaine de la date (dimanche..samedi), chacun marqué par la règle donnée.
        public static IEnumerable<DayModel> Week(int dateKey, Func<DateTime, (bool HasData, bool NotViewed)> mark)
        {
            var sunday = Sunday(FromKey(dateKey));
            return Enumerable.Range(0, 7).Select(i => sunday.AddDays(i)).Select(d =>
            {
                var (hasData, notViewed) = mark(d);
                return new DayModel { Date = d, HasData = hasData, HasDataNotView = notViewed };
            });
        }

        // Horaire : les bons de travail (dispatches) de l'employé, leurs ouvriers et responsables, vus ou non.
        private static void MapSchedule(WebApplication app, ServerState state, Func<TimeData> data)
        {
            app.MapGet("mobile-dispatch/schedule/{username}/calendar/{dateKey:int}", (HttpContext context, string username, int dateKey) =>
            {
                var user = ShellRoutes.Self(context, username).Username;
                var mine = data().Dispatches.Where(d => d.Workers.Contains(user) || d.PersonsInCharge.Contains(user)).ToList();
                return Api.Many(Week(dateKey, day => (mine.Any(d => d.Date == day), mine.Any(d => d.Date == day && !d.ViewedBy.Contains(user)))));
            });

            app.MapPost("mobile-dispatch/schedule-employee-role/calendar", (HttpContext context) =>
            {
                var request = context.Body<DispatchScheduleFromEmployeeRoleRequest>();
                var user = ShellRoutes.Self(context, request.Username).Username;
                var mine = data().OfRole(user).ToList();
                return Api.Many(Week(request.SelectedDateKey, day => (mine.Any(d => d.Date == day), false)));
            });

            app.MapGet("mobile-dispatch/dispatches/{username}/{dateKey:int}", (HttpContext context, string username, int dateKey) =>
            {
                var user = ShellRoutes.Self(context, username).Username;
                var time = data();
                return Api.Many(time.Dispatches.Where(d => d.Date == FromKey(dateKey) && (d.Workers.Contains(user) || d.PersonsInCharge.Contains(user)))
                    .Select(d => time.ToModel(d, user)));
            });

            app.MapPost("mobile-dispatch/dispatch-employee-role", (HttpContext context) =>
            {
                var request = context.Body<DispatchScheduleFromEmployeeRoleRequest>();
                var user = ShellRoutes.Self(context, request.Username).Username;
                var time = data();
                return Api.Many(time.OfRole(user).Where(d => d.Date == FromKey(request.SelectedDateKey)).Select(d => time.ToModel(d, user)));
            });

            app.MapGet("dispatches/{dispatchNumber}", (HttpContext context, string dispatchNumber) =>
            {
                var user = context.Caller().Username;
                var time = data();
                return Api.One(time.ToModel(time.Dispatches.FirstOrDefault(d => d.DispatchNumber == dispatchNumber) ?? throw new KeyNotFoundException("Unknown dispatch " + dispatchNumber), user));
            });

            app.MapPost("mobile-dispatch/dispatches/{username}/daterange/not-view-count", (HttpContext context, string username) =>
            {
                var user = ShellRoutes.Self(context, username).Username;
                var range = context.Body<JObject>();
                var start = range.Value<DateTime>("startDate").Date;
                var end = range.Value<DateTime>("endDate").Date;
                return Api.One(data().Dispatches.Count(d => d.Workers.Contains(user) && d.Date >= start && d.Date <= end && !d.ViewedBy.Contains(user)));
            });

            app.MapPost("dispatches/log", (HttpContext context) =>
            {
                var user = context.Caller().Username;
                var dispatchId = context.Body<DispatchLogRequest>().DispatchId;
                var dispatch = data().Dispatches.FirstOrDefault(d => d.Id == dispatchId) ?? throw new KeyNotFoundException("Unknown dispatch");
                // 1 : la vue est journalisée pour la première fois; 0 : déjà vue.
                if (dispatch.ViewedBy.Contains(user))
                {
                    return Api.One(0);
                }

                dispatch.ViewedBy.Add(user);
                return Api.One(1);
            });

            app.MapPost("mobile-dispatch/dispatches/workers", (HttpContext context) =>
            {
                context.Caller();
                var time = data();
                var dispatch = time.DispatchOf(context.Body<GetWorkerRequest>());
                return Api.Many(dispatch == null ? new List<WorkerModel>() : dispatch.Workers.Select(w => time.Worker(state, dispatch, w)));
            });

            app.MapPost("mobile-dispatch/dispatches/persons-in-charge", (HttpContext context) =>
            {
                context.Caller();
                var time = data();
                var dispatch = time.DispatchOf(context.Body<GetWorkerRequest>());
                return Api.Many(dispatch == null ? new List<WorkerModel>() : dispatch.PersonsInCharge.Select(w => time.Worker(state, dispatch, w)));
            });

            app.MapGet("mobile-dispatch/dispatches/compare/{dateKey:int}/{projectCode}", (HttpContext context, int dateKey, string projectCode) =>
            {
                context.Caller();
                var time = data();
                var dispatches = time.Dispatches.Where(d => d.Date == FromKey(dateKey) && d.ProjectNumber == projectCode).ToList();
                var assigned = dispatches.SelectMany(d => d.Workers.Select(w => d.Roles.TryGetValue(w, out var role) ? role : string.Empty)).ToList();
                return Api.Many(dispatches.SelectMany(d => d.Expected.Keys).Union(assigned).Distinct().OrderBy(r => r).Select(r => new CompareExpectedAndAssignedModel
                {
                    ConstructionRoleName = r,
                    ExpectedCount = dispatches.Sum(d => d.Expected.TryGetValue(r, out var n) ? n : 0),
                    AssignedCount = assigned.Count(a => a == r)
                }));
            });

            app.MapPost("dispatches/work-order/email/{username}", (HttpContext context, string username) =>
            {
                var employee = ShellRoutes.Self(context, username);
                var dispatch = data().DispatchOf(context.Body<GetWorkerRequest>()) ?? throw new KeyNotFoundException("No work order");
                state.Outbox.Add($"work-order {dispatch.DispatchNumber} to {employee.PersonelEmail ?? employee.Email}");
                return Api.One(true);
            });

            app.MapGet("mobile-elearning/employees/{username}/absence/{dateKey:int}", (HttpContext context, string username, int dateKey) =>
            {
                context.Caller();
                var absence = data().Absences.FirstOrDefault(a => a.Username == username && a.DateKeyStart <= dateKey && (a.DateKeyEnd ?? a.DateKeyStart) >= dateKey);
                return Api.One(absence == null ? null : new AbsenceModel { DateKeyStart = absence.DateKeyStart, DateKeyEnd = absence.DateKeyEnd, Reason = absence.Reason });
            });

            app.MapGet("mobile-elearning/absence-reasons", (HttpContext context) =>
            {
                context.Caller();
                return Api.Many(data().AbsenceReasons);
            });

            app.MapGet("mobile-elearning/dispatches/worker-activities", (HttpContext context) =>
            {
                context.Caller();
                return Api.Many(data().Activities);
            });

            app.MapGet("mobile-elearning/holidays-payable/{dateKey:int}", (HttpContext context, int dateKey) =>
            {
                context.Caller();
                return Api.One(data().Holidays.FirstOrDefault(h => h.DateKey == dateKey));
            });

            app.MapGet("mobile-elearning/holidays-payable/weekly/{sundayKey:int}", (HttpContext context, int sundayKey) =>
            {
                context.Caller();
                int saturdayKey = Key(FromKey(sundayKey).AddDays(6));
                return Api.Many(data().Holidays.Where(h => h.DateKey >= sundayKey && h.DateKey <= saturdayKey));
            });
        }

        // Approbation des heures (SOLVAFEN) : les lignes des bons de travail dont l'appelant est responsable.
        private static void MapApprobation(WebApplication app, ServerState state, Func<TimeData> data)
        {
            app.MapPost("mobile-dispatch/hours-worked-approbation/projects", (HttpContext context) =>
            {
                var user = ShellRoutes.Self(context, context.Body<GetHoursWorkedApprobationProjectRequest>().Username).Username;
                return Api.Many(data().ToApprove(user).GroupBy(l => (l.ProjectId, l.WorkOrder)).Select(g => new HoursWorkedApprobationProjectModel
                {
                    Id = g.Key.ProjectId,
                    WorkOrder = g.Key.WorkOrder,
                    ProjectCode = g.First().ProjectCode,
                    Name = g.First().ProjectName,
                    ProjectDate = g.First().ProjectDate
                }));
            });

            app.MapPost("mobile-dispatch/hours-worked-approbation", (HttpContext context) =>
            {
                var request = context.Body<GetHoursWorkedApprobationRequest>();
                return Api.Many(data().ToApprove(context.Caller().Username).Where(l => l.ProjectId == request.ProjectId && l.WorkOrder == request.WorkOrder));
            });

            app.MapPost("mobile-dispatch/hours-worked-approbation/count", (HttpContext context) =>
            {
                var request = context.Body<GetHoursWorkedApprobationRequest>();
                return Api.One(data().ToApprove(context.Caller().Username).Count(l => l.ProjectId == request.ProjectId && l.WorkOrder == request.WorkOrder));
            });

            app.MapGet("mobile-dispatch/hours-worked-approbation/{username}/alert-count", (HttpContext context, string username)
                => Api.One(data().ToApprove(ShellRoutes.Self(context, username).Username).Count()));

            app.MapGet("mobile-dispatch/hours-worked-approbation/{id:int}", (HttpContext context, int id)
                => Api.One(data().LineOf(context.Caller(), id, true)));

            app.MapPut("mobile-dispatch/hours-worked-approbation/approve", (HttpContext context) =>
            {
                var time = data();
                var lines = context.Body<List<int>>().Select(id => time.LineOf(context.Caller(), id, true)).ToList();
                lines.ForEach(l => l.Status = ApprobationStatusEnum.Approved);
                return Api.One(true);
            });

            app.MapPut("mobile-dispatch/hours-worked-approbation/{id:int}/absence-reason", (HttpContext context, int id) =>
            {
                var time = data();
                var line = time.LineOf(context.Caller(), id, true);
                var code = context.Body<int>();
                var reason = time.AbsenceReasons.FirstOrDefault(r => r.ReasonCode == code) ?? throw new KeyNotFoundException("Unknown reason");
                line.AbsenceCode = reason.ReasonCode;
                line.AbsenceReasonDescription = reason.Description;
                return Api.One(true);
            });

            // Enregistrer le détail l'approuve : la ligne prend les heures et les choix du responsable.
            app.MapPut("mobile-dispatch/hours-worked-approbation/{id:int}", (HttpContext context, int id) =>
            {
                var time = data();
                var line = time.LineOf(context.Caller(), id, true);
                var entity = context.Body<HoursWorkedApprobationEntity>();
                if (entity.IsAbsence && !time.AbsenceReasons.Any(r => r.ReasonCode == entity.AbsenceCode))
                {
                    return Api.Fail<bool>("An absence needs a reason");
                }

                (line.AmBreak, line.PmBreak, line.LunchBreak, line.IsAbsence, line.IsPension, line.IsTraveling) = (entity.AmBreak, entity.PmBreak, entity.LunchBreak, entity.IsAbsence, entity.IsPension, entity.IsTraveling);
                (line.TimeStartAM, line.TimeEndAM, line.TimeStartPM, line.TimeEndPM) = (entity.TimeStartAM, entity.TimeEndAM, entity.TimeStartPM, entity.TimeEndPM);
                (line.AmountParkingGain, line.TransportTimeGainStr, line.WorkedTime) = (entity.AmountParkingGain, entity.TransportTimeGainStr, entity.WorkedTime);
                line.AbsenceCode = entity.AbsenceCode;
                line.AbsenceReasonDescription = time.AbsenceReasons.FirstOrDefault(r => r.ReasonCode == entity.AbsenceCode)?.Description;
                line.ActivityId = entity.ActivityId;
                line.ActivityName = time.Activities.FirstOrDefault(a => a.Id == entity.ActivityId)?.DescCodeActivity ?? line.ActivityName;
                line.Status = ApprobationStatusEnum.Approved;
                return Api.One(true);
            });
        }

        // Disponibilité du samedi (ouvrier) et chantiers ouverts le samedi (surintendant).
        private static void MapSaturday(WebApplication app, ServerState state, Func<TimeData> data)
        {
            app.MapGet("employees/{username}/saturday", (HttpContext context, string username) =>
            {
                var employee = ShellRoutes.Self(context, username);
                var saturday = NextSaturday(DateTime.Today);
                var answer = data().SaturdayAnswers.FirstOrDefault(a => a.Username == employee.Username && a.SaturdayDate.Date == saturday);
                return Api.One(new StatusAvailabilitySaturdayModel
                {
                    SaturdayDate = saturday,
                    CanAnswer = employee.JobCategoryIsSite,
                    AvailabilitySaturday = answer == null ? null : new AvailabilitySaturdayModel { Available = answer.Available, SaturdayDate = answer.SaturdayDate }
                });
            });

            app.MapPost("employees/{username}/saturday", (HttpContext context, string username) =>
            {
                var employee = ShellRoutes.Self(context, username);
                var body = context.Body<AvailabilitySaturdayModel>();
                var saturday = NextSaturday(DateTime.Today);
                if (body.SaturdayDate.Date != saturday || !employee.JobCategoryIsSite)
                {
                    return Api.Fail<bool>("This Saturday cannot be answered");
                }

                var answers = data().SaturdayAnswers;
                answers.RemoveAll(a => a.Username == employee.Username && a.SaturdayDate.Date == saturday);
                answers.Add(new SaturdayAnswer { Username = employee.Username, SaturdayDate = saturday, Available = body.Available });
                return Api.One(true);
            });

            app.MapGet("employees/{username}/status-notification-saturday", (HttpContext context, string username) =>
            {
                var employee = ShellRoutes.Self(context, username);
                var saturday = NextSaturday(DateTime.Today);
                return Api.One(!employee.JobCategoryIsSite || data().SaturdayAnswers.Any(a => a.Username == employee.Username && a.SaturdayDate.Date == saturday));
            });

            app.MapGet("employees/{username}/availability-saturday/calendar/{dateKey:int}", (HttpContext context, string username, int dateKey) =>
            {
                var user = ShellRoutes.Self(context, username).Username;
                var answers = data().SaturdayAnswers.Where(a => a.Username == user).ToList();
                var saturday = NextSaturday(DateTime.Today);
                return Api.Many(Week(dateKey, d => (answers.Any(a => a.SaturdayDate.Date == d), d == saturday && !answers.Any(a => a.SaturdayDate.Date == d))));
            });

            app.MapPost("mobile-dispatch/project/surintendant", (HttpContext context) =>
            {
                var request = context.Body<ProjectFromSurintendantRequest>();
                var user = ShellRoutes.Self(context, request.Username).Username;
                var time = data();
                var saturday = request.ProjectDate.Date;
                return Api.Many(time.Projects.Where(p => p.Superintendent == user).Select(p => new SiteOpenSaturdayModel
                {
                    Id = p.Id,
                    ProjectCode = p.ProjectCode,
                    Name = p.Name,
                    Address = p.Address,
                    City = p.City,
                    Region = p.Region,
                    IsOpen = time.SitesOpen.FirstOrDefault(s => s.ProjectCode == p.ProjectCode && s.SaturdayDate.Date == saturday)?.IsOpen
                }));
            });

            app.MapPut("mobile-dispatch/projects/open-saturday/upsert", (HttpContext context) =>
            {
                var user = context.Caller().Username;
                var answer = context.Body<SiteOpenAnswertModel>();
                var time = data();
                if (!time.Projects.Any(p => p.ProjectCode == answer.ProjectCode && p.Superintendent == user) || answer.SaturdayDate.Date.DayOfWeek != DayOfWeek.Saturday)
                {
                    return Api.Fail<bool>("Not your site or not a Saturday");
                }

                time.SitesOpen.RemoveAll(s => s.ProjectCode == answer.ProjectCode && s.SaturdayDate.Date == answer.SaturdayDate.Date);
                time.SitesOpen.Add(new SiteOpenRecord { ProjectCode = answer.ProjectCode, SaturdayDate = answer.SaturdayDate.Date, IsOpen = answer.IsOpen });
                return Api.One(true);
            });
        }

        // Feuille de temps hebdomadaire : les plages de chaque jour, les totaux, la banque d'heures, l'envoi à la paie.
        private static void MapTimesheet(WebApplication app, ServerState state, Func<TimeData> data)
        {
            app.MapGet("mobile-payroll/timesheets/{username}/{dateKey:int}", (HttpContext context, string username, int dateKey)
                => Api.One(data().WeekOf(state, ShellRoutes.Self(context, username).Username, dateKey)));

            app.MapGet("mobile-payroll/timesheets/details/{username}/{dateKey:int}", (HttpContext context, string username, int dateKey) =>
            {
                var user = ShellRoutes.Self(context, username).Username;
                var time = data();
                return Api.Many(time.TimesheetDetails.Where(d => d.Username == user && d.DateKey == dateKey).OrderBy(d => d.TimeAltKeyIn).Select(d => new TimesheetDetailModel
                {
                    Id = d.Id,
                    DateKey = d.DateKey,
                    ProjectCode = d.ProjectCode,
                    ProjectName = time.Projects.FirstOrDefault(p => p.ProjectCode == d.ProjectCode)?.Name,
                    Task = d.Task,
                    Telework = d.Telework,
                    TimeAltKeyIn = d.TimeAltKeyIn,
                    TimeAltKeyOut = d.TimeAltKeyOut
                }));
            });

            // Le total de chaque jour travaillé de la semaine, en « HH:mm ».
            app.MapGet("mobile-payroll/timesheets/week/{dateKey:int}/{username}", (HttpContext context, int dateKey, string username) =>
            {
                var user = ShellRoutes.Self(context, username).Username;
                var sunday = Sunday(FromKey(dateKey));
                return Api.Many(data().TimesheetDetails.Where(d => d.Username == user && FromKey(d.DateKey) >= sunday && FromKey(d.DateKey) < sunday.AddDays(7))
                    .GroupBy(d => d.DateKey).OrderBy(g => g.Key).Select(g =>
                    {
                        int minutes = g.Sum(d => Minutes(d.TimeAltKeyOut) - Minutes(d.TimeAltKeyIn));
                        return new TimesheetWeekModel { DateKey = g.Key, Total = $"{minutes / 60:00}:{minutes % 60:00}" };
                    }));
            });

            app.MapGet("mobile-payroll/timesheets/all-projects", (HttpContext context) =>
            {
                context.Caller();
                return Api.Many(data().Projects.Select(p => new ProjectModel { Id = p.Id, ProjectCode = p.ProjectCode, Name = p.Name }));
            });

            app.MapPut("mobile-payroll/timesheets/{username}", (HttpContext context, string username) =>
            {
                var user = ShellRoutes.Self(context, username).Username;
                var time = data();
                var detail = context.Body<TimesheetDetailModel>();
                var week = time.WeekOf(state, user, detail.DateKey);
                var others = time.TimesheetDetails.Where(d => d.Username == user && d.DateKey == detail.DateKey && d.Id != detail.Id).ToList();
                if (week.Status != ApprobationStatusEnum.InProgress || week.DateTimeBlockEdit <= DateTime.Now || detail.TimeAltKeyIn >= detail.TimeAltKeyOut
                    || others.Any(d => detail.TimeAltKeyIn < d.TimeAltKeyOut && d.TimeAltKeyIn < detail.TimeAltKeyOut)
                    || (detail.ProjectCode != null && !time.Projects.Any(p => p.ProjectCode == detail.ProjectCode)))
                {
                    return Api.Fail<bool>("Invalid time slot");
                }

                var saved = detail.Id == 0 ? new TimesheetDetailRecord { Id = state.NextId(), Username = user } : time.TimesheetDetails.FirstOrDefault(d => d.Id == detail.Id && d.Username == user);
                if (saved == null)
                {
                    throw new KeyNotFoundException("Unknown time slot " + detail.Id);
                }

                (saved.DateKey, saved.ProjectCode, saved.Task, saved.Telework, saved.TimeAltKeyIn, saved.TimeAltKeyOut)
                    = (detail.DateKey, detail.ProjectCode, detail.Task, detail.Telework, detail.TimeAltKeyIn, detail.TimeAltKeyOut);
                if (detail.Id == 0)
                {
                    time.TimesheetDetails.Add(saved);
                }

                return Api.One(true);
            });

            app.MapDelete("mobile-payroll/timesheets/details/{id:int}", (HttpContext context, int id) =>
            {
                var time = data();
                var detail = time.TimesheetDetails.FirstOrDefault(d => d.Id == id && d.Username == context.Caller().Username);
                if (detail == null || time.WeekOf(state, detail.Username, detail.DateKey).Status != ApprobationStatusEnum.InProgress)
                {
                    return Api.Fail<bool>("Cannot delete this time slot");
                }

                time.TimesheetDetails.Remove(detail);
                return Api.One(true);
            });

            app.MapPut("mobile-payroll/timesheets/{timesheetId:int}/payroll-notes", (HttpContext context, int timesheetId) =>
            {
                var week = data().Timesheets.FirstOrDefault(t => t.Id == timesheetId && t.Username == context.Caller().Username) ?? throw new KeyNotFoundException("Unknown timesheet");
                week.Note = context.Body<SavePayrollNotesRequest>().PayrollNotes;
                return Api.One(true);
            });

            // L'envoi à la paie : la semaine passe en approbation avec son total payable et ce qu'elle verse à la banque.
            app.MapPut("mobile-payroll/timesheets/{username}/{dateKey:int}/send", (HttpContext context, string username, int dateKey) =>
            {
                var user = ShellRoutes.Self(context, username).Username;
                var week = data().WeekOf(state, user, dateKey);
                if (week.Status != ApprobationStatusEnum.InProgress)
                {
                    return Api.Fail<bool>("Already sent");
                }

                var request = context.Body<PayrollTimesheetSendRequest>();
                week.Status = ApprobationStatusEnum.NotApproved;
                week.TotalPayable = (decimal)request.TotalPayable;
                week.TotalBank = (decimal)request.BankedTime;
                return Api.One(true);
            });

            app.MapGet("mobile-payroll/timesheets/banked-time/{username}", (HttpContext context, string username) =>
            {
                var user = ShellRoutes.Self(context, username).Username;
                var time = data();
                return Api.One((double)(time.BankedTime.TryGetValue(user, out var start) ? start : 0m) + (double)time.Timesheets.Where(t => t.Username == user).Sum(t => t.TotalBank ?? 0m));
            });
        }

        private static int Minutes(int timeAltKey) => timeAltKey / 10000 * 60 + timeAltKey / 100 % 100;

        // Coulées de béton de la région entre deux dates, et leur équipe.
        private static void MapConcretePouring(WebApplication app, ServerState state, Func<TimeData> data)
        {
            app.MapPost("mobile/concrete-pouring", (HttpContext context) =>
            {
                context.Caller();
                var request = context.Body<GetConcretePouringRequest>();
                var time = data();
                return Api.Many(time.Pourings.Where(p => p.Pouring.DateKey >= request.StartDateKey && p.Pouring.DateKey <= request.EndDateKey
                    && time.Projects.Any(x => x.ProjectCode == p.Pouring.ProjectNumber && x.Region == request.Region)).Select(p => p.Pouring).OrderBy(p => p.DateKey).ThenBy(p => p.PouringTime));
            });

            app.MapGet("mobile-elearning/concrete-pouring/{id:int}/users", (HttpContext context, int id) =>
            {
                context.Caller();
                var pouring = data().Pourings.FirstOrDefault(p => p.Pouring.Id == id) ?? throw new KeyNotFoundException("Unknown concrete pouring");
                return Api.Many(pouring.Crew.Select(state.Find).Select(e => new ConcretePouringUserModel
                {
                    Username = e.Username,
                    FirstName = e.FirstName,
                    LastName = e.LastName,
                    CellPhone = e.CellPhone,
                    EmployeeRoleName = e.JobName
                }));
            });
        }
    }

    public class TimeData
    {
        public List<TimeProject> Projects { get; set; } = new List<TimeProject>();

        public List<TimeDispatch> Dispatches { get; set; } = new List<TimeDispatch>();

        // Les lignes d'heures (SOLVAFEN) : une par ouvrier, jour et bon de travail; le pointage et l'approbation les partagent.
        public List<HoursWorkedApprobationModel> Lines { get; set; } = new List<HoursWorkedApprobationModel>();

        public List<InfoAfterPunchOutModel> Infos { get; set; } = new List<InfoAfterPunchOutModel>();

        public List<PunchRecord> Punches { get; set; } = new List<PunchRecord>();

        public List<AbsenceRecord> Absences { get; set; } = new List<AbsenceRecord>();

        public List<ReasonAbsenceModel> AbsenceReasons { get; set; } = new List<ReasonAbsenceModel>();

        public List<WorkerActivityModel> Activities { get; set; } = new List<WorkerActivityModel>();

        public List<SaturdayAnswer> SaturdayAnswers { get; set; } = new List<SaturdayAnswer>();

        public List<SiteOpenRecord> SitesOpen { get; set; } = new List<SiteOpenRecord>();

        public List<PouringRecord> Pourings { get; set; } = new List<PouringRecord>();

        public List<HolidayPayableModel> Holidays { get; set; } = new List<HolidayPayableModel>();

        public List<TimesheetRecord> Timesheets { get; set; } = new List<TimesheetRecord>();

        public List<TimesheetDetailRecord> TimesheetDetails { get; set; } = new List<TimesheetDetailRecord>();

        // La banque d'heures de départ de chaque employé; chaque semaine envoyée y ajoute la sienne.
        public Dictionary<string, decimal> BankedTime { get; set; } = new Dictionary<string, decimal>();

        // La feuille de la semaine de la date, créée en cours à la première lecture; modifiable jusqu'au lundi suivant midi.
        public TimesheetRecord WeekOf(ServerState state, string user, int dateKey)
        {
            int sundayKey = TimeRoutes.Key(TimeRoutes.Sunday(TimeRoutes.FromKey(dateKey)));
            var week = Timesheets.FirstOrDefault(t => t.Username == user && t.DateKey == sundayKey);
            if (week == null)
            {
                week = new TimesheetRecord { Id = state.NextId(), Username = user, DateKey = sundayKey, Status = ApprobationStatusEnum.InProgress, DateTimeBlockEdit = TimeRoutes.FromKey(sundayKey).AddDays(8).AddHours(12) };
                Timesheets.Add(week);
            }

            return week;
        }

        public PunchModel PunchOf(string user, DateTime date)
        {
            var slots = Punches.Where(p => p.Username == user && p.Date == date).OrderBy(p => p.Start).Select(p => new TimeSlotModel
            {
                SolvafenId = p.SolvafenId,
                ProjectCode = p.ProjectCode,
                Start = p.Start,
                End = p.End
            }).ToList();
            return new PunchModel { CurrentIsIn = slots.All(s => s.End != null), TimeSlots = slots };
        }

        // Une ligne d'heures : à son ouvrier, ou (pour approuver) à un responsable de son bon de travail.
        public HoursWorkedApprobationModel LineOf(Employee caller, int id, bool inCharge)
        {
            var line = Lines.FirstOrDefault(l => l.Id == id) ?? throw new KeyNotFoundException("Unknown hours worked " + id);
            bool allowed = inCharge ? Dispatches.Any(d => d.DispatchNumber == line.WorkOrder && d.PersonsInCharge.Contains(caller.Username)) : line.EmployeeNumber == caller.Username;
            return allowed ? line : throw new UnauthorizedAccessException();
        }

        public IEnumerable<HoursWorkedApprobationModel> ToApprove(string user)
            => Lines.Where(l => l.Status == ApprobationStatusEnum.InProgress && l.ProjectDate.Date < DateTime.Today
                && Dispatches.Any(d => d.DispatchNumber == l.WorkOrder && d.PersonsInCharge.Contains(user)));

        public TimeDispatch DispatchOf(GetWorkerRequest request)
            => Dispatches.FirstOrDefault(d => d.ProjectNumber == request.ProjectNumber && d.Date == request.ProjectDate.Date);

        // Les bons de travail des chantiers du surintendant.
        public IEnumerable<TimeDispatch> OfRole(string user)
            => Dispatches.Where(d => Projects.Any(p => p.ProjectCode == d.ProjectNumber && p.Superintendent == user));

        public DispatchModel ToModel(TimeDispatch dispatch, string user)
        {
            var project = Projects.FirstOrDefault(p => p.ProjectCode == dispatch.ProjectNumber) ?? new TimeProject();
            return new DispatchModel
            {
                Id = dispatch.Id,
                DispatchNumber = dispatch.DispatchNumber,
                EmployeeNumber = user,
                ProjectNumber = dispatch.ProjectNumber,
                ProjectName = project.Name,
                ProjectAddress = project.Address + ", " + project.City,
                ProjectDate = dispatch.Date,
                ProjectTime = dispatch.ProjectTime,
                ChiefNote = dispatch.ChiefNote,
                ImportantNote = dispatch.ImportantNote,
                ParkingNote = dispatch.ParkingNote,
                Sector = dispatch.Sector,
                BuildingMode = dispatch.BuildingMode,
                BuildingName = dispatch.BuildingName,
                NotViewCount = dispatch.ViewedBy.Contains(user) ? 0 : 1
            };
        }

        public WorkerModel Worker(ServerState state, TimeDispatch dispatch, string username)
        {
            var employee = state.Find(username);
            var absence = Absences.FirstOrDefault(a => a.Username == username && a.DateKeyStart <= TimeRoutes.Key(dispatch.Date) && (a.DateKeyEnd ?? a.DateKeyStart) >= TimeRoutes.Key(dispatch.Date));
            return new WorkerModel
            {
                Worker = employee.ToUser(),
                ConstructionRoleName = dispatch.Roles.TryGetValue(username, out var role) ? role : null,
                EmployeeRoleName = employee.EmployeeRoleId == 1 ? "Contremaître" : employee.EmployeeRoleId == 2 ? "Surintendant" : null,
                JobCategory = employee.JobCategory,
                JobName = employee.JobName,
                PostName = employee.PostName,
                Sector = dispatch.Sector,
                BuildingMode = dispatch.BuildingMode,
                BuildingName = dispatch.BuildingName,
                LastDispatchNumber = dispatch.DispatchNumber,
                AbsenceDateKeyStart = absence?.DateKeyStart,
                AbsenceDateKeyEnd = absence?.DateKeyEnd,
                AbsenceReason = absence?.Reason,
                Skills = state.Area<TrainingData>("training").SkillsOf(username)
            };
        }
    }

    public class TimeProject
    {
        public int Id { get; set; }

        public string ProjectCode { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        // Le code de la région (MTL, OTT, QUE), comme sur la fiche d'un employé.
        public string Region { get; set; }

        public string Superintendent { get; set; }
    }

    public class TimeDispatch
    {
        public int Id { get; set; }

        public string DispatchNumber { get; set; }

        public string ProjectNumber { get; set; }

        public DateTime Date { get; set; }

        public string ProjectTime { get; set; }

        public string ChiefNote { get; set; }

        public string ImportantNote { get; set; }

        public string ParkingNote { get; set; }

        public string Sector { get; set; }

        public bool BuildingMode { get; set; }

        public string BuildingName { get; set; }

        public List<string> Workers { get; set; } = new List<string>();

        public List<string> PersonsInCharge { get; set; } = new List<string>();

        public List<string> ViewedBy { get; set; } = new List<string>();

        // Le métier de chaque ouvrier sur ce bon, et le nombre attendu par métier.
        public Dictionary<string, string> Roles { get; set; } = new Dictionary<string, string>();

        public Dictionary<string, int> Expected { get; set; } = new Dictionary<string, int>();
    }

    public class PunchRecord
    {
        public string Username { get; set; }

        public DateTime Date { get; set; }

        public int? SolvafenId { get; set; }

        public string ProjectCode { get; set; }

        public int? Start { get; set; }

        public int? End { get; set; }

        public LocationStatusEnum? Location { get; set; }
    }

    public class AbsenceRecord
    {
        public string Username { get; set; }

        public int DateKeyStart { get; set; }

        public int? DateKeyEnd { get; set; }

        public string Reason { get; set; }
    }

    public class SaturdayAnswer
    {
        public string Username { get; set; }

        public DateTime SaturdayDate { get; set; }

        public bool Available { get; set; }
    }

    public class SiteOpenRecord
    {
        public string ProjectCode { get; set; }

        public DateTime SaturdayDate { get; set; }

        public bool IsOpen { get; set; }
    }

    public class TimesheetRecord : TimesheetModel
    {
        public string Username { get; set; }
    }

    public class TimesheetDetailRecord : TimesheetDetailModel
    {
        public string Username { get; set; }
    }

    public class PouringRecord
    {
        public ConcretePouringModel Pouring { get; set; }

        public List<string> Crew { get; set; } = new List<string>();
    }
}
