/*
 * Migrates the database named in the first argument, then prints as JSON three paged request lists
 * for the user, post id and search given in the other three arguments.
 */
using System;
using System.Text.Json;
using BLL.Workflow.AppServices.AdministrativeRequests;
using DAL.Workflow;
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Models.Workflow.AdministrativeRequests.Dto;

var db = new WorkflowContext(new DbContextOptionsBuilder<WorkflowContext>().UseNpgsql(args[0]).Options);
db.Database.Migrate();
var service = new OverTimeRequestAppService(new OverTimeRequestRepository(db, args[1]), db, args[1]);
var postId = int.Parse(args[2]);
// The JSON search also carries PageNumber and PageSize, which fall back to 1 and 10 when absent.
var search = JsonSerializer.Deserialize<RequestSearchDto>(args[3]);

Console.WriteLine(JsonSerializer.Serialize(await service.GetMusanedRequestsByPostId(postId, search)));
Console.WriteLine(JsonSerializer.Serialize(await service.GetRaeesRequestsByPostId(postId, search)));
Console.WriteLine(JsonSerializer.Serialize(await service.GetPagingAllOverTimeRequests(search)));
