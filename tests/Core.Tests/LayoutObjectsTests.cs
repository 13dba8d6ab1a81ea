using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.BusinessLayer.DynSql;
using Quaretix.ValleTra.LayoutModule;
using Xunit;

namespace Core.Tests
{
    public class LayoutObjectsTests : IClassFixture<SqlServerFixture>
    {
        private readonly BusinessCore core;

        public LayoutObjectsTests(SqlServerFixture server)
        {
            core = server.NewCore();
        }

        [Fact]
        public void SelectConditionsAndTheirNodeTreeAreSavedAndLoaded()
        {
            // The root is saved before the child so the child can refer to its id. The condition
            // is saved last, after its node.
            SelectConditionNode root = new SelectConditionNode(core);
            root.Operator = (short)EnumBindOperator.BIND_OR;
            root.Save();
            SelectConditionNode node = new SelectConditionNode(core);
            node.SelectConditionNodeParent = root;
            node.Save();
            SelectCondition condition = new SelectCondition(core);
            condition.Constraint = "Price";
            condition.PossibleValues = "10|20";
            condition.SearchOperator = (int)EnumSearchOperator.LESS;
            condition.SelectConditionNode = node;
            condition.Save();

            SelectCondition loaded = new SelectCondition(core, condition.SelectConditionID);
            Assert.Equal("10|20", loaded.PossibleValues);
            Assert.Equal((int)EnumSearchOperator.LESS, loaded.SearchOperator);
            Assert.Equal(node.IDSelectConditionNode, loaded.SelectConditionNode.IDSelectConditionNode);
            // Loading the condition brings its node and the node's parent. The operator
            // round-trips as a short.
            Assert.Equal((short)EnumBindOperator.BIND_OR, loaded.SelectConditionNode.SelectConditionNodeParent.Operator);
        }

        [Fact]
        public void TagPropertyValuesAreKeptPerProfileAndReadAsThePropertysType()
        {
            TagProperties property = new TagProperties(core);
            // strType names the .NET type into which Value parses the stored string.
            property.strType = "System.Int32";
            property.Save();
            Profile first = new Profile(core);
            first.Save();
            Profile second = new Profile(core);
            second.Save();
            foreach (Profile profile in new[] { first, second })
            {
                TagPropertiesValues value = new TagPropertiesValues(core, property.IDTagProperties, profile.IDProfile);
                // Distinct profile ids give each profile a distinct value, which shows the values
                // are kept per profile.
                value.strValue = (profile.IDProfile * 10).ToString();
                value.Save();
            }

            Assert.Equal(first.IDProfile * 10, new TagPropertiesValues(core, property.IDTagProperties, first.IDProfile).Value);
            TagPropertiesValues again = new TagPropertiesValues(core, property.IDTagProperties, second.IDProfile);
            Assert.Equal(second.IDProfile * 10, again.Value);
            // Setting Value writes through to the stored string, which reloads as the int 5.
            again.Value = 5;
            again.Save();
            Assert.Equal(5, new TagPropertiesValues(core, property.IDTagProperties, second.IDProfile).Value);
        }

        [Fact]
        public void ConfigParamValueIsStoredUnderItsProfileAndASecondOneIsRefused()
        {
            // Only a new id is needed, so the row takes default values.
            int id = Convert.ToInt32(core.DBEngineMod.ExecuteScalar(CommandType.Text, "INSERT INTO [Lay_ConfigParam] DEFAULT VALUES; SELECT SCOPE_IDENTITY()"));
            Profile profile = new Profile(core);
            profile.Save();
            // The keys are non-public properties found by reflection. Their order must match the
            // values array: Profile first, then ConfigParam.
            PropertyInfo[] keys = { typeof(ConfigParamValue).GetProperty("Profile", BindingFlags.NonPublic | BindingFlags.Instance),
                typeof(ConfigParamValue).GetProperty("ConfigParam", BindingFlags.NonPublic | BindingFlags.Instance) };
            ConfigParamValue value = new ConfigParamValue(core, keys, new BaseBusinessObject[] { profile, new ConfigParam(core, id) });
            value.StringValue = "logo.png";
            value.NumberValue = 1.5;
            value.Save();

            // The value is found by profile id alone.
            ConfigParamValue loaded = new ConfigParamValue(core, profile.IDProfile);
            Assert.Equal("logo.png", loaded.StringValue);
            Assert.Equal(1.5, loaded.NumberValue);
            Assert.Equal(id, loaded.IDConfigParam);

            int other = Convert.ToInt32(core.DBEngineMod.ExecuteScalar(CommandType.Text, "INSERT INTO [Lay_ConfigParam] DEFAULT VALUES; SELECT SCOPE_IDENTITY()"));
            ConfigParamValue second = new ConfigParamValue(core, keys, new BaseBusinessObject[] { profile, new ConfigParam(core, other) });
            second.StringValue = "other";
            // A second value for the same profile is refused by the database, even with a
            // different ConfigParam.
            Assert.Throws<SqlException>(() => second.Save());
        }

        [Fact]
        public void UserTextsAreLinkedToTextGroups()
        {
            UserText text = new UserText(core, "Heureka_ID");
            text.Save();
            TextGroup group = new TextGroup(core);
            group.Save();
            UserTextInTextGroup link = new UserTextInTextGroup(core);
            link.UserText = text;
            link.TextGroup = group;
            link.Save();

            UserTextInTextGroup loaded = new UserTextInTextGroup(core, link.IDUserTextInTextGroup);
            Assert.Equal(text.IDUserText, loaded.UserText.IDUserText);
            Assert.Equal(group.IDTextGroup, loaded.TextGroup.IDTextGroup);
            // Building a UserText by the same name finds the saved row instead of making a new
            // one.
            Assert.Equal(text.IDUserText, new UserText(core, "Heureka_ID").IDUserText);
        }
    }
}
