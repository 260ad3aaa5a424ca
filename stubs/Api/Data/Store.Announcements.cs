/*
 * The stand-in's announcements, seeded at start relative to the day it starts: two running now,
 * one past, one to come and one not published.
 */
using Taltelor.Application.Shared.Announcement;

namespace Taltelor.Api.Data;

public partial class Store
{
    public List<AnnouncementDto> Announcements { get; } = new()
    {
        new() { Id = 1, Title = "Certificate renewals now open", Description = "Companies whose certificate expires this year can apply for renewal from the dashboard.", UriLink = "http://127.0.0.1:5000/cs/certificates", StartAt = DateTime.Today.AddDays(-10), EndAt = DateTime.Today.AddDays(20), IsActive = true, CretaedOn = DateTime.Today.AddDays(-11) },
        new() { Id = 2, Title = "New document requirements", Description = "A valid Tax Clearance Certificate is now required with every application.", UriLink = "http://127.0.0.1:5000/cs/application/create", StartAt = DateTime.Today.AddDays(-2), EndAt = DateTime.Today.AddDays(60), IsActive = true, CretaedOn = DateTime.Today.AddDays(-3) },
        new() { Id = 3, Title = "Portal maintenance", Description = "The portal was unavailable for maintenance last month.", UriLink = "http://127.0.0.1:5000/", StartAt = DateTime.Today.AddDays(-40), EndAt = DateTime.Today.AddDays(-30), IsActive = true, CretaedOn = DateTime.Today.AddDays(-41) },
        new() { Id = 4, Title = "Stakeholders' forum", Description = "Registered companies are invited to the annual stakeholders' forum.", UriLink = "http://127.0.0.1:5000/", StartAt = DateTime.Today.AddDays(15), EndAt = DateTime.Today.AddDays(16), IsActive = true, CretaedOn = DateTime.Today.AddDays(-1) },
        new() { Id = 5, Title = "Draft: fee review", Description = "Not published yet.", UriLink = "http://127.0.0.1:5000/", StartAt = DateTime.Today.AddDays(-1), EndAt = DateTime.Today.AddDays(30), IsActive = false, CretaedOn = DateTime.Today.AddDays(-1) },
    };
}
