/*
 * Checks the validators and the JSON read helpers directly, with no service or fixture. Because
 * this class belongs to no test collection, xUnit may run it in parallel with the other classes.
 */
using Telnedex.Core.Dtos.Requests;
using Telnedex.Core.Entities.Lucene;
using Telnedex.Core.Entities.Projects;
using Telnedex.Core.Entities.Requests;
using Telnedex.Core.Extensions;
using Telnedex.Core.Queries;
using Telnedex.Core.Validators;

namespace Telnedex.Tests;

public class ValidatorTests
{
    [Fact]
    public void ProjectValidator_ChecksTheNameFormatExceptForStar()
    {
        var validator = new ProjectValidator();
        Assert.True(validator.Validate(new TelnedexProject { Name = "My_Project1" }).IsValid);
        var bad = validator.Validate(new TelnedexProject { Name = "my project" });
        // There is exactly one error, and it quotes the rejected name.
        Assert.Contains("my project", Assert.Single(bad.Errors).ErrorMessage);
        // Although '*' is not a letter, digit or '_', the test requires ProjectValidator to accept
        // it.
        Assert.True(validator.Validate(new TelnedexProject { Name = "*" }).IsValid);
        Assert.Equal("Project name cannot be empty",
            Assert.Single(validator.Validate(new TelnedexProject { Name = "" }).Errors).ErrorMessage);
    }

    [Fact]
    public void AddProjectDtoValidator_RejectsEmptyAndBadlyFormedNames()
    {
        var validator = new AddProjectDtoValidator();
        Assert.True(validator.Validate(new AddProjectDto { Name = "Orders" }).IsValid);
        // Using Contains rather than Single leaves room for other errors on an empty name.
        Assert.Contains(validator.Validate(new AddProjectDto { Name = "" }).Errors,
            e => e.ErrorMessage == "Project name cannot be empty");
        // The hyphen alone makes the name fail.
        Assert.False(validator.Validate(new AddProjectDto { Name = "Or-ders" }).IsValid);
    }

    [Fact]
    public void LuceneIndexValidator_ReportsEveryBadField()
    {
        var validator = new LuceneIndexValidator();
        var good = new LuceneIndex
        {
            Name = "people",
            Fields = [new LuceneIndexField { Name = "age", FieldType = "int32field", JsonPath = "$.a" }]
        };
        // The test requires the field type "int32field" and the short path "$.a" to pass.
        Assert.True(validator.Validate(good).IsValid);

        var bad = new LuceneIndex
        {
            Name = "people",
            Fields =
            [
                new LuceneIndexField { Name = "age", FieldType = "NumberField", JsonPath = "$.age" },
                new LuceneIndexField { Name = "name", FieldType = "TextField", JsonPath = "$." },
                new LuceneIndexField { Name = "first name", FieldType = "TextField", JsonPath = "$.first" }
            ]
        };
        // Each field breaks a different rule: an unknown type, a path with nothing after "$.", and
        // a space in the name. All three are reported, so validation does not stop at the first
        // error.
        var messages = validator.Validate(bad).Errors.Select(e => e.ErrorMessage).ToList();
        Assert.Equal(3, messages.Count);
        Assert.Contains("Invalid Lucene index field type: NumberField", messages);
        Assert.Contains("Invalid Lucene index JSON path: $.", messages);
        Assert.Contains(messages, m => m.Contains("first name"));

        Assert.Contains(validator.Validate(new LuceneIndex { Name = "people" }).Errors,
            e => e.ErrorMessage == "Lucene index fields collection cannot be empty");
        Assert.False(validator.Validate(new LuceneIndex { Name = "", Fields = good.Fields }).IsValid);
        // A null Fields list must fail validation rather than throw.
        Assert.False(validator.Validate(new LuceneIndex { Name = "people", Fields = null! }).IsValid);
    }

    [Fact]
    public void QueryValidators_RejectPagesBelowOne()
    {
        // The defaults pass, so a QueryRequest left unset has a Page and a PerPage of at least 1.
        Assert.True(new QueryRequestValidator().Validate(new QueryRequest()).IsValid);
        // The order of the two messages is asserted: the page check reports before the per-page
        // check.
        Assert.Equal(["Page number must be greater than 0", "Per page number must be greater than 0"],
            new QueryRequestValidator().Validate(new QueryRequest { Page = 0, PerPage = 0 }).Errors.Select(e => e.ErrorMessage));
        Assert.True(new TelnedexQueryRequestValidator().Validate(new TelnedexQueryRequest()).IsValid);
        Assert.Equal("Per page number must be greater than 0",
            Assert.Single(new TelnedexQueryRequestValidator().Validate(new TelnedexQueryRequest { PerPage = -1 }).Errors).ErrorMessage);
    }

    [Fact]
    public void Transforms_GiveNullOrEmptyForUnreadableJson()
    {
        // Unreadable JSON gives null for one project, and a JSON null gives an empty list rather
        // than null for many.
        Assert.Null("{not json".GetProjectFromJson());
        Assert.Empty("null".GetProjectsFromJson());
        // The lower-case "name" key fills Name.
        Assert.Equal("Orders", "{\"name\":\"Orders\",\"collections\":[]}".GetProjectFromJson()!.Name);
    }
}
