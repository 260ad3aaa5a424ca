/*
 * Master data kept by the staff (Super-Admin and Admin): countries, states, designations,
 * technical skills, and the field sets with their values (the lists of the application form). Each
 * list is searched, ordered and paged on the server; names are unique (states within their
 * country, values within their set). The edit forms' DTOs carry no Id, so the requests here take
 * an optional Id beside their members: 0 or none creates, any other edits that record.
 */
using System.Reflection;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Countries;
using Taltelor.Application.Shared.Designation;
using Taltelor.Application.Shared.FieldValue;
using Taltelor.Application.Shared.State;
using Taltelor.Application.Shared.TechnicalSkill;

namespace Taltelor.Api.Endpoints;

public static class MasterDataEndpoints
{
    public record Paged<T>(int TotalRows, List<T> Items);
    public record CountryItem(int Id, string Name, string TwoLetterIsoCode, string ThreeLetterIsoCode, int NumaricIsoCode, int DisplayOrder, bool Active, string CountryFlag);
    public record GetCountriesQuery(string SearchText, int PageNumber, int RowsPerPage, string SortBy);
    public record GetCountryForEditQuery(int Id);
    public record CountryCommand(int Id, string Name, string TwoLetterIsoCode, string ThreeLetterIsoCode, int NumaricIsoCode, int DisplayOrder, bool? Active);
    public class StateInput : CreateOrEditStateDto { public int Id { get; set; } }
    public class DesignationInput : CreateOrEditDesignationDto { public int Id { get; set; } }
    public record TechnicalSkillInput(int Id, string Name, string Description, bool IsActive);
    public class FieldValueInput : CreateOrEditFieldValueDto { public int Id { get; set; } }

    /// <summary>
    /// One page of rows, ordered as SortBy asks ("{Property} {Ascending|Descending}", a property of
    /// the row) or as they come; null if SortBy names no property of the row.
    /// </summary>
    public static Paged<T> Page<T>(IEnumerable<T> rows, int pageNumber, int rowsPerPage, string sortBy)
    {
        var list = rows.ToList();
        if (!string.IsNullOrWhiteSpace(sortBy))
        {
            var parts = sortBy.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var property = typeof(T).GetProperty(parts[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null)
                return null;
            var descending = parts.Length > 1 && parts[1].StartsWith("Desc", StringComparison.OrdinalIgnoreCase);
            list = (descending ? list.OrderByDescending(r => property.GetValue(r)) : list.OrderBy(r => property.GetValue(r))).ToList();
        }
        var size = rowsPerPage > 0 ? rowsPerPage : Math.Max(list.Count, 1);
        return new Paged<T>(list.Count, list.Skip((Math.Max(pageNumber, 1) - 1) * size).Take(size).ToList());
    }

    public static IResult PageResult<T>(Paged<T> page, string sortBy, Func<Paged<T>, object> wrap = null) =>
        page == null ? ApiError.Invalid("SortBy", $"The list cannot be sorted by \"{sortBy}\".") : Results.Ok(wrap == null ? page : wrap(page));

    /// <summary>
    /// Whether any of the texts holds the search text (ignoring case); an empty search matches all.
    /// </summary>
    public static bool Matches(string search, params string[] texts) =>
        string.IsNullOrWhiteSpace(search) || texts.Any(t => t?.Contains(search.Trim(), StringComparison.OrdinalIgnoreCase) == true);

    private static bool SameName(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

    public static void MapMasterDataEndpoints(this RouteGroupBuilder api)
    {
        MapCountries(api.MapGroup("/Countries").RequireAuthorization(p => p.RequireRole("Super-Admin", "Admin")));
        MapStates(api.MapGroup("/States").RequireAuthorization(p => p.RequireRole("Super-Admin", "Admin")));
        MapDesignations(api.MapGroup("/Designation").RequireAuthorization(p => p.RequireRole("Super-Admin", "Admin")));
        MapTechnicalSkills(api.MapGroup("/TechnicalSkills").RequireAuthorization(p => p.RequireRole("Super-Admin", "Admin")));
        MapFieldValues(api.MapGroup("/FieldValue").RequireAuthorization(p => p.RequireRole("Super-Admin", "Admin")));
    }

    private static void MapCountries(RouteGroupBuilder countries)
    {
        countries.MapPost("/GetCountries", (GetCountriesQuery query, Store store, HttpRequest request) =>
        {
            lock (store.Lock)
            {
                var rows = store.Countries
                    .Where(c => Matches(query.SearchText, c.Name, c.TwoLetterIsoCode, c.ThreeLetterIsoCode, c.NumaricIsoCode.ToString()))
                    .OrderBy(c => c.DisplayOrder).ThenBy(c => c.Name)
                    .Select(c => new CountryItem(c.Id, c.Name, c.TwoLetterIsoCode, c.ThreeLetterIsoCode, c.NumaricIsoCode, c.DisplayOrder, c.Active, CommonEndpoints.FlagUriOf(request, c)));
                return PageResult(Page(rows, query.PageNumber, query.RowsPerPage, query.SortBy), query.SortBy, page => new { countries = page });
            }
        });
        countries.MapPost("/GetCountry", (GetCountryForEditQuery query, Store store) =>
        {
            lock (store.Lock)
            {
                var c = store.Countries.FirstOrDefault(c => c.Id == query.Id);
                return c == null ? ApiError.NotFound("No such country.")
                    : Results.Ok(new { c.Id, c.Name, c.TwoLetterIsoCode, c.ThreeLetterIsoCode, c.NumaricIsoCode, c.DisplayOrder, c.Active });
            }
        });
        countries.MapPost("/CreateCountries", (CountryCommand command, Store store) =>
        {
            lock (store.Lock)
            {
                var error = CountryError(command, store);
                if (error != null)
                    return error;
                var country = new Country { Id = Store.NextId(store.Countries.Select(c => c.Id)) };
                store.Countries.Add(Fill(country, command, command.Active ?? true));
                return Results.Ok(new { successMessage = $"Country {country.Name} is added." });
            }
        });
        countries.MapPut("/UpdateCountry", (CountryCommand command, Store store) =>
        {
            lock (store.Lock)
            {
                var country = store.Countries.FirstOrDefault(c => c.Id == command.Id);
                if (country == null)
                    return ApiError.NotFound("No such country.");
                var error = CountryError(command, store);
                if (error != null)
                    return error;
                Fill(country, command, command.Active ?? country.Active);
                return Results.Ok($"Country {country.Name} is updated.");
            }
        });
        countries.MapDelete("/Delete", (int id, Store store) =>
        {
            lock (store.Lock)
            {
                var country = store.Countries.FirstOrDefault(c => c.Id == id);
                if (country == null)
                    return ApiError.NotFound("No such country.");
                if (store.States.Any(s => s.CountryId == id))
                    return ApiError.Create(StatusCodes.Status400BadRequest, $"{country.Name} still has states; delete them first.");
                store.Countries.Remove(country);
                return Results.Ok($"Country {country.Name} is deleted.");
            }
        });
    }

    private static IResult CountryError(CountryCommand command, Store store)
    {
        if (string.IsNullOrWhiteSpace(command.Name))
            return ApiError.Invalid("Name", "Name is required.");
        if (command.TwoLetterIsoCode?.Trim() is not { Length: 2 } two || !two.All(char.IsAsciiLetter))
            return ApiError.Invalid("TwoLetterIsoCode", "The two-letter code must be 2 letters.");
        if (command.ThreeLetterIsoCode?.Trim() is not { Length: 3 } three || !three.All(char.IsAsciiLetter))
            return ApiError.Invalid("ThreeLetterIsoCode", "The three-letter code must be 3 letters.");
        if (command.NumaricIsoCode <= 0)
            return ApiError.Invalid("NumaricIsoCode", "The numeric code must be a positive number.");
        if (store.Countries.Any(c => c.Id != command.Id && SameName(c.Name, command.Name)))
            return ApiError.Invalid("Name", $"A country named {command.Name.Trim()} already exists.");
        return null;
    }

    private static Country Fill(Country country, CountryCommand command, bool active)
    {
        country.Name = command.Name.Trim();
        country.TwoLetterIsoCode = command.TwoLetterIsoCode.Trim().ToUpperInvariant();
        country.ThreeLetterIsoCode = command.ThreeLetterIsoCode.Trim().ToUpperInvariant();
        country.NumaricIsoCode = command.NumaricIsoCode;
        country.DisplayOrder = command.DisplayOrder;
        country.Active = active;
        return country;
    }

    private static void MapStates(RouteGroupBuilder states)
    {
        states.MapPost("/GetAll", (GetAllRecordInput input, Store store) =>
        {
            lock (store.Lock)
            {
                var rows = store.States
                    .Select(s => new StateDto { Id = s.Id, Name = s.Name, Description = s.Description, IsActive = s.IsActive, CountryName = store.Countries.FirstOrDefault(c => c.Id == s.CountryId)?.Name })
                    .Where(s => Matches(input.SearchText, s.Name, s.CountryName, s.Description))
                    .OrderBy(s => s.CountryName).ThenBy(s => s.Name);
                return PageResult(Page(rows, input.PageNumber, input.RowsPerPage, input.SortBy), input.SortBy);
            }
        });
        states.MapGet("/GetForEdit", (int id, Store store, HttpRequest request) =>
        {
            lock (store.Lock)
            {
                var s = store.States.FirstOrDefault(s => s.Id == id);
                if (s == null)
                    return ApiError.NotFound("No such state.");
                var c = store.Countries.First(c => c.Id == s.CountryId);
                return Results.Ok(new StateInput
                {
                    Id = s.Id, Name = s.Name, Description = s.Description, IsActive = s.IsActive, CountryId = s.CountryId,
                    StateCountry = new CountryDto
                    {
                        Id = c.Id, Name = c.Name, NumaricIsoCode = c.NumaricIsoCode, ThreeLetterIsoCode = c.ThreeLetterIsoCode, CountryFlag = CommonEndpoints.FlagUriOf(request, c),
                    },
                });
            }
        });
        states.MapPost("/CreateOrEdit", (StateInput input, Store store) =>
        {
            if (string.IsNullOrWhiteSpace(input.Name))
                return ApiError.Invalid("Name", "Name is required.");
            var countryId = input.CountryId != 0 ? input.CountryId : input.StateCountry?.Id ?? 0;
            lock (store.Lock)
            {
                var country = store.Countries.FirstOrDefault(c => c.Id == countryId);
                if (country == null)
                    return ApiError.Invalid("CountryId", "Choose the state's country.");
                var state = input.Id == 0 ? new CountryState { Id = Store.NextId(store.States.Select(s => s.Id)) } : store.States.FirstOrDefault(s => s.Id == input.Id);
                if (state == null)
                    return ApiError.NotFound("No such state.");
                if (store.States.Any(s => s.Id != state.Id && s.CountryId == countryId && SameName(s.Name, input.Name)))
                    return ApiError.Invalid("Name", $"{country.Name} already has a state named {input.Name.Trim()}.");
                (state.Name, state.Description, state.IsActive, state.CountryId) = (input.Name.Trim(), input.Description?.Trim(), input.IsActive, countryId);
                if (input.Id == 0)
                    store.States.Add(state);
                return Results.Ok(input.Id == 0 ? $"State {state.Name} is added." : $"State {state.Name} is updated.");
            }
        });
        states.MapDelete("/Delete", (int id, Store store) =>
        {
            lock (store.Lock)
            {
                var state = store.States.FirstOrDefault(s => s.Id == id);
                if (state == null)
                    return ApiError.NotFound("No such state.");
                store.States.Remove(state);
                return Results.Ok($"State {state.Name} is deleted.");
            }
        });
    }

    private static void MapDesignations(RouteGroupBuilder designations)
    {
        designations.MapPost("/GetAll", (GetAllRecordInput input, Store store) =>
        {
            lock (store.Lock)
            {
                var rows = store.Designations.Where(d => Matches(input.SearchText, d.Name, d.Alias, d.Description))
                    .Select(d => new DesignationDto { Id = d.Id, Name = d.Name, Description = d.Description });
                return PageResult(Page(rows, input.PageNumber, input.RowsPerPage, input.SortBy), input.SortBy);
            }
        });
        designations.MapGet("/GetForEdit", (int id, Store store) =>
        {
            lock (store.Lock)
            {
                var d = store.Designations.FirstOrDefault(d => d.Id == id);
                return d == null ? ApiError.NotFound("No such designation.")
                    : Results.Ok(new DesignationInput { Id = d.Id, Name = d.Name, Alias = d.Alias, Description = d.Description });
            }
        });
        designations.MapPost("/CreateOrEdit", (DesignationInput input, Store store) =>
        {
            if (string.IsNullOrWhiteSpace(input.Name))
                return ApiError.Invalid("Name", "Name is required.");
            lock (store.Lock)
            {
                var designation = input.Id == 0 ? new Designation { Id = Store.NextId(store.Designations.Select(d => d.Id)) } : store.Designations.FirstOrDefault(d => d.Id == input.Id);
                if (designation == null)
                    return ApiError.NotFound("No such designation.");
                if (store.Designations.Any(d => d.Id != designation.Id && SameName(d.Name, input.Name)))
                    return ApiError.Invalid("Name", $"A designation named {input.Name.Trim()} already exists.");
                (designation.Name, designation.Alias, designation.Description) = (input.Name.Trim(), input.Alias?.Trim(), input.Description?.Trim());
                if (input.Id == 0)
                    store.Designations.Add(designation);
                return Results.Ok(input.Id == 0 ? $"Designation {designation.Name} is added." : $"Designation {designation.Name} is updated.");
            }
        });
        designations.MapDelete("/Delete", (int id, Store store) =>
        {
            lock (store.Lock)
            {
                var designation = store.Designations.FirstOrDefault(d => d.Id == id);
                if (designation == null)
                    return ApiError.NotFound("No such designation.");
                store.Designations.Remove(designation);
                return Results.Ok($"Designation {designation.Name} is deleted.");
            }
        });
    }

    private static void MapTechnicalSkills(RouteGroupBuilder skills)
    {
        skills.MapPost("/GetAll", (GetAllRecordInput input, Store store) =>
        {
            lock (store.Lock)
                return PageResult(Page(store.TechnicalSkills.Where(s => Matches(input.SearchText, s.Name, s.Description)), input.PageNumber, input.RowsPerPage, input.SortBy), input.SortBy);
        });
        skills.MapGet("/GetForEdit", (int id, Store store) =>
        {
            lock (store.Lock)
            {
                var s = store.TechnicalSkills.FirstOrDefault(s => s.Id == id);
                return s == null ? ApiError.NotFound("No such technical skill.") : Results.Ok(new TechnicalSkillInput(s.Id, s.Name, s.Description, s.IsActive));
            }
        });
        skills.MapPost("/CreateOrEdit", (TechnicalSkillInput input, Store store) =>
        {
            if (string.IsNullOrWhiteSpace(input.Name))
                return ApiError.Invalid("Name", "Name is required.");
            lock (store.Lock)
            {
                var skill = input.Id == 0 ? new TechnicalSkillDto { Id = Store.NextId(store.TechnicalSkills.Select(s => s.Id)) } : store.TechnicalSkills.FirstOrDefault(s => s.Id == input.Id);
                if (skill == null)
                    return ApiError.NotFound("No such technical skill.");
                if (store.TechnicalSkills.Any(s => s.Id != skill.Id && SameName(s.Name, input.Name)))
                    return ApiError.Invalid("Name", $"A technical skill named {input.Name.Trim()} already exists.");
                (skill.Name, skill.Description, skill.IsActive) = (input.Name.Trim(), input.Description?.Trim(), input.IsActive);
                if (input.Id == 0)
                    store.TechnicalSkills.Add(skill);
                return Results.Ok(input.Id == 0 ? $"Technical skill {skill.Name} is added." : $"Technical skill {skill.Name} is updated.");
            }
        });
        skills.MapDelete("/Delete", (int id, Store store) =>
        {
            lock (store.Lock)
            {
                var skill = store.TechnicalSkills.FirstOrDefault(s => s.Id == id);
                if (skill == null)
                    return ApiError.NotFound("No such technical skill.");
                store.TechnicalSkills.Remove(skill);
                return Results.Ok($"Technical skill {skill.Name} is deleted.");
            }
        });
    }

    private static void MapFieldValues(RouteGroupBuilder values)
    {
        FieldValueDto Dto(FieldValue v, Store store) => new()
        {
            Id = v.Id, Name = v.Name, Description = v.Description ?? "", FieldSetName = store.FieldSets.FirstOrDefault(f => f.Id == v.FieldSetId)?.Name,
        };
        values.MapGet("/GetAllFieldSet", (Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(store.FieldSets.ToList());
        });
        values.MapPost("/GetAll", (GetAllRecordInput input, Store store) =>
        {
            lock (store.Lock)
            {
                if (input.FieldSetId != 0 && !store.FieldSets.Any(f => f.Id == input.FieldSetId))
                    return ApiError.NotFound("No such field set.");
                var rows = store.FieldValues.Where(v => v.FieldSetId == input.FieldSetId && Matches(input.SearchText, v.Name, v.Description)).Select(v => Dto(v, store));
                var page = Page(rows, input.PageNumber, input.RowsPerPage, input.SortBy);
                return page == null ? PageResult(page, input.SortBy) : Results.Ok(page.Items);
            }
        });
        values.MapGet("/GetServices", (Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(store.FieldValues.Where(v => v.FieldSetId == Store.BusinessTypeSet).OrderBy(v => v.Name).Select(v => Dto(v, store)).ToList());
        });
        values.MapGet("/GetForEdit", (int id, Store store) =>
        {
            lock (store.Lock)
            {
                var v = store.FieldValues.FirstOrDefault(v => v.Id == id);
                return v == null ? ApiError.NotFound("No such value.")
                    : Results.Ok(new FieldValueInput { Id = v.Id, Name = v.Name, Description = v.Description, FieldSetId = v.FieldSetId, ParentId = v.ParentId });
            }
        });
        values.MapPost("/CreateOrEdit", (FieldValueInput input, Store store) =>
        {
            if (string.IsNullOrWhiteSpace(input.Name))
                return ApiError.Invalid("Name", "Name is required.");
            lock (store.Lock)
            {
                var value = input.Id == 0 ? new FieldValue { Id = Store.NextId(store.FieldValues.Select(v => v.Id)), FieldSetId = input.FieldSetId } : store.FieldValues.FirstOrDefault(v => v.Id == input.Id);
                if (value == null)
                    return ApiError.NotFound("No such value.");
                var set = store.FieldSets.FirstOrDefault(f => f.Id == value.FieldSetId);
                if (set == null)
                    return ApiError.Invalid("FieldSetId", "Choose the set the value belongs to.");
                if (store.FieldValues.Any(v => v.Id != value.Id && v.FieldSetId == set.Id && SameName(v.Name, input.Name)))
                    return ApiError.Invalid("Name", $"{set.Name} already has a value named {input.Name.Trim()}.");
                if (input.ParentId is int parentId && (parentId == value.Id || !store.FieldValues.Any(v => v.Id == parentId && v.FieldSetId == Store.BusinessTypeSet)))
                    return ApiError.Invalid("ParentId", "The parent must be one of the business types.");
                (value.Name, value.Description, value.ParentId) = (input.Name.Trim(), input.Description?.Trim(), input.ParentId);
                if (input.Id == 0)
                    store.FieldValues.Add(value);
                return Results.Ok(input.Id == 0 ? $"{set.Name} {value.Name} is added." : $"{set.Name} {value.Name} is updated.");
            }
        });
        values.MapDelete("/Delete", (int id, Store store) =>
        {
            lock (store.Lock)
            {
                var value = store.FieldValues.FirstOrDefault(v => v.Id == id);
                if (value == null)
                    return ApiError.NotFound("No such value.");
                if (store.FieldValues.Any(v => v.ParentId == id))
                    return ApiError.Create(StatusCodes.Status400BadRequest, $"{value.Name} is the parent of other values; delete or move them first.");
                store.FieldValues.Remove(value);
                return Results.Ok($"{value.Name} is deleted.");
            }
        });
    }
}
