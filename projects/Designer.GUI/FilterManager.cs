/*
 * Loads and saves filters and their constraints through stored procedures run by DbEngine. A
 * filter is a tree of levels joined by logical operators, and each level holds select conditions
 * that point to constraints, which describe a module's filterable fields with a data type and
 * optional lists of allowed values. GetFilter rebuilds the tree with one query for the filter row,
 * one for all its levels and then one per level for its conditions, matching each condition to a
 * constraint by ID. SaveFilter writes the tree depth-first through InsertFilterLevels, which gives
 * levels and conditions new database IDs before the filter row is inserted or updated to point at
 * the ID of Levels[0]. Condition values are stored as strings written and parsed with the en-US
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.Designer.Modules;

namespace Quaretix.ValleTra.Designer {
    /// <summary>
    /// Trida pro praci s filtry - vyber, ukladani, atd.
    /// </summary>
    public class FilterManager {
        #region constants

        /// <summary>
        /// Separates entries in the strPossibleValues and strPossibleValuesDescription columns;
        /// empty entries are dropped, so "A||B" gives two values.
        /// </summary>
        private const char VALUES_SEPARATOR = '|';
        #endregion

        #region private fields

        /// <summary>
        /// Supplies DbEngine for every stored procedure call and BusinessCore.UserSession for the
        /// current account.
        /// </summary>
        private DesignerInfrastructure infrastructure;
        #endregion

        #region constructors

        /// <summary>
        /// Konstrukutor tridy
        /// </summary>
        public FilterManager(DesignerInfrastructure infrastructure) {
            this.infrastructure = infrastructure;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Vraci seznam constraintu pro modul
        /// </summary>
        /// <param name="moduleID">ID modulu</param>
        public List<Constraint> GetConstraints(Guid moduleID) {
            // Builds one constraint per row of DSG_Filters_GetConstraints; ModuleID is taken from
            // the argument, not from the row.
            List<Constraint> result = new List<Constraint>();
            using (SqlDataReader reader = this.infrastructure.DbEngine.ExecuteReader("DSG_Filters_GetConstraints", moduleID)) {
                while (reader.Read()) {
                    Constraint constraint = new Constraint();
                    constraint.ID = Convert.ToInt32(reader["intID"]);
                    constraint.ConstraintName = Convert.ToString(reader["strConstraint"]);
                    constraint.ModuleID = moduleID;
                    constraint.ConstraintDescription = Convert.ToString(reader["strConstraintDescription"]);
                    // Type.GetType returns null for a name it cannot resolve, in which case
                    // neither branch below matches and PossibleValues stays empty.
                    constraint.DataType = Type.GetType(Convert.ToString(reader["strDataType"]));
                    string possibleValuesString = Convert.ToString(reader["strPossibleValues"]);
                    if (possibleValuesString != null) {
                        string[] values = possibleValuesString.Split(new char[] { VALUES_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
                        // Only string and int constraints keep possible values; for any other data
                        // type the split entries are discarded.
                        if (constraint.DataType == typeof(string)) {
                            constraint.PossibleValues.AddRange(values);
                        } else if (constraint.DataType == typeof(int)) {
                            for (int i = 0; i < values.Length; i++) {
                                int possibleVal;
                                // Entries that do not parse are skipped, so "1|x|3" on an int
                                // constraint gives 1 and 3.
                                if (Int32.TryParse(values[i], out possibleVal))
                                    constraint.PossibleValues.Add(possibleVal);
                            }
                        }
                    }
                    string possibleValuesDescription = Convert.ToString(reader["strPossibleValuesDescription"]);

                    if (possibleValuesDescription != null) {
                        // Descriptions are kept as strings whatever the data type of the
                        // constraint.
                        string[] descriptions = possibleValuesDescription.Split(new char[] { VALUES_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
                        constraint.PossibleValuesDescription.AddRange(descriptions);
                    }
                    result.Add(constraint);
                }
            }
            return result;
        }

        /// <summary>
        /// Vraci vsechny constrainty v systemu
        /// </summary>
        public List<Constraint> GetAllConstraints() {
            // Parses rows exactly as GetConstraints does, but across all modules, so each row
            // carries its own module.
            List<Constraint> result = new List<Constraint>();
            using (SqlDataReader reader = this.infrastructure.DbEngine.ExecuteReader("DSG_Filters_GetAllConstraints")) {
                while (reader.Read()) {
                    Constraint constraint = new Constraint();
                    constraint.ID = Convert.ToInt32(reader["intID"]);
                    constraint.ConstraintName = Convert.ToString(reader["strConstraint"]);
                    // The module comes from guidModuleID here because the query is not limited to
                    // one module.
                    constraint.ModuleID = new Guid(Convert.ToString(reader["guidModuleID"]));
                    constraint.ConstraintDescription = Convert.ToString(reader["strConstraintDescription"]);
                    constraint.DataType = Type.GetType(Convert.ToString(reader["strDataType"]));
                    string possibleValuesString = Convert.ToString(reader["strPossibleValues"]);
                    if (possibleValuesString != null) {
                        string[] values = possibleValuesString.Split(new char[] { VALUES_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
                        if (constraint.DataType == typeof(string)) {
                            constraint.PossibleValues.AddRange(values);
                        } else if (constraint.DataType == typeof(int)) {
                            for (int i = 0; i < values.Length; i++) {
                                int possibleVal;
                                if (Int32.TryParse(values[i], out possibleVal))
                                    constraint.PossibleValues.Add(possibleVal);
                            }
                        }
                    }
                    string possibleValuesDescription = Convert.ToString(reader["strPossibleValuesDescription"]);

                    if (possibleValuesDescription != null) {
                        string[] descriptions = possibleValuesDescription.Split(new char[] { VALUES_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
                        constraint.PossibleValuesDescription.AddRange(descriptions);
                    }
                    result.Add(constraint);
                }
            }
            return result;
        }

        /// <summary>
        /// Vraci seznam filtru pro modul
        /// </summary>
        /// <param name="moduleID">ID modulu</param>
        public List<Filter> GetFilters(Guid moduleID) {
            List<Filter> result = new List<Filter>();
            // Lists only the filters the procedure returns for this module and the session
            // account.
            using (SqlDataReader reader = this.infrastructure.DbEngine.ExecuteReader("DSG_Filters_SelectModuleFilters", moduleID, infrastructure.BusinessCore.UserSession.IDAccount)) {
                while (reader.Read()) {
                    Filter filter = new Filter();
                    filter.ID = Convert.ToInt32(reader["intID"]);
                    filter.Name = Convert.ToString(reader["strName"]);
                    // AccountID comes from the session rather than from the row, and Levels stay
                    // empty; GetFilter loads the full tree.
                    filter.AccountID = infrastructure.BusinessCore.UserSession.IDAccount;
                    result.Add(filter);
                }
            }
            return result;
        }

        /// <summary>
        /// Vraci detail filtru podle ID
        /// </summary>
        /// <param name="filterID">ID filtru</param>
        public Filter GetFilter(int filterID) {
            // Passing null makes the other overload load every constraint itself.
            return GetFilter(filterID, null);
        }

        /// <summary>
        /// Vraci detail filtru podle ID
        /// </summary>
        /// <param name="filterID">ID filtru</param>
        /// <param name="allConstraints">Seznam vsech constraintu</param>
        public Filter GetFilter(int filterID, List<Constraint> allConstraints) {


            // Flat list of every level, root or child, so the conditions of each level can be
            // loaded after the tree is built.
            List<FilterLevel> levelList = new List<FilterLevel>();
            Filter result = new Filter();
            using (SqlDataReader reader = this.infrastructure.DbEngine.ExecuteReader("DSG_Filters_SelectFilter", filterID)) {
                // If no row is found, result keeps the defaults of a new Filter, while levels and
                // conditions are still queried by filterID.
                if (reader.Read()) {
                    result.ID = filterID;
                    result.AccountID = Convert.ToInt32(reader["intAccountID"]);
                    result.Name = Convert.ToString(reader["strName"]);
                    result.ModuleID = new Guid(Convert.ToString(reader["guidModuleID"]));
                }
            }

            using (SqlDataReader reader = this.infrastructure.DbEngine.ExecuteReader("DSG_Filters_SelectLevelsByFilterID", filterID)) {
                while (reader.Read()) {
                    FilterLevel level = new FilterLevel();
                    level.ID = Convert.ToInt32(reader["intID"]);
                    level.LogicalOperator = (EnumLogicalOperator)reader["intOperator"];
                    // int.MinValue marks a level whose parent is null, that is a root level.
                    int parentID = reader["intParentID"] != DBNull.Value ? Convert.ToInt32(reader["intParentID"]) : int.MinValue;
                    if (parentID > int.MinValue) {
                        // The parent is looked up only among levels already read, so rows must
                        // list each parent before its children; otherwise the level stays in
                        // levelList without being linked into the tree.
                        foreach (FilterLevel item in levelList) {
                            if (item.ID == parentID) {
                                item.ChildLevels.Add(level);
                                break;
                            }
                        }
                        levelList.Add(level);
                    } else {
                        levelList.Add(level);
                        // Root levels go to result.Levels; child levels are reachable only through
                        // ChildLevels.
                        result.Levels.Add(level);
                    }

                }
            }

            // Callers loading many filters can pass a list they already hold to avoid one
            // constraint query per call.
            if (allConstraints == null)
                allConstraints = GetAllConstraints();

            foreach (FilterLevel level in levelList) {
                using (SqlDataReader reader = this.infrastructure.DbEngine.ExecuteReader("DSG_Filters_SelectConditionsInLevel", level.ID)) {
                    while (reader.Read()) {
                        SelectCondition selectCondition = new SelectCondition();
                        selectCondition.ID = Convert.ToInt32(reader["intID"]);
                        selectCondition.SearchOperator = (EnumSearchOperator)reader["intOperator"];
                        int constraintID = Convert.ToInt32(reader["intConstraintID"]);
                        // The constraint is matched by ID against allConstraints, and the
                        // conversion below relies on that match for the target data type.
                        foreach (Constraint c in allConstraints) {
                            if (c.ID == constraintID) {
                                selectCondition.Constraint = c;
                                break;
                            }
                        }
                        // Parsing with en-US mirrors how InsertFilterLevels writes the value, so a
                        // double 1.5 round-trips as "1.5" whatever the user's culture.
                        selectCondition.Value = Convert.ChangeType(reader["strValue"], selectCondition.Constraint.DataType, CultureInfo.GetCultureInfo("en-US"));
                        level.SelectConditions.Add(selectCondition);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Ulozeni filtru
        /// </summary>
        /// <param name="filter">Filtr k ulozeni</param>
        public void SaveFilter(Filter filter) {
            // A negative ID marks a filter not yet stored.
            if (filter.ID < 0) {
                // Levels are inserted first because DSG_Filters_InsertFilter needs the new ID of
                // the first root level.
                this.InsertFilterLevels(filter.Levels, null);
                if (filter.Levels.Count > 0)
                    filter.ID = Convert.ToInt32(this.infrastructure.DbEngine.ExecuteScalar("DSG_Filters_InsertFilter", filter.Name, filter.Levels[0].ID, filter.AccountID, filter.ModuleID));
            } else if (filter.Levels.Count > 0) {
                // An existing filter's tree is deleted and reinserted, so all level and condition
                // IDs change on every save. An existing filter left without levels keeps its
                // stored tree, as a new one without levels is not stored.
                this.infrastructure.DbEngine.ExecuteNonQuery("DSG_Filters_DeleteLevelsTree", filter.ID);

                // Reinsertion assigns new IDs, and UpdateFilter then points the filter row at the
                // new first root level.
                this.InsertFilterLevels(filter.Levels, null);
                this.infrastructure.DbEngine.ExecuteNonQuery("DSG_Filters_UpdateFilter", filter.ID, filter.Name, filter.Levels[0].ID);
            }
        }

        /// <summary>
        /// Mazani filtru
        /// </summary>
        /// <param name="filter">Mazany filtr</param>
        public void DeleteFilter(Filter filter) {
            // Only the filter ID is passed.
            this.infrastructure.DbEngine.ExecuteNonQuery("DSG_Filters_DeleteFilter", filter.ID);
        }
        #endregion

        #region private methods

        /// <summary>
        /// Rekurzivni metoda pro ukladani filtru
        /// </summary>
        private void InsertFilterLevels(List<FilterLevel> levels, FilterLevel parent) {
            // Depth-first: each level is inserted and gets its ID, then its children, which need
            // that ID as their parent, then its own conditions.
            foreach (FilterLevel level in levels) {
                if (parent != null)
                    level.ID = Convert.ToInt32(this.infrastructure.DbEngine.ExecuteScalar("DSG_Filters_InsertLevel", (int)level.LogicalOperator, parent.ID));
                else
                    level.ID = Convert.ToInt32(this.infrastructure.DbEngine.ExecuteScalar("DSG_Filters_InsertLevel", (int)level.LogicalOperator, DBNull.Value));
                if (level.ChildLevels.Count > 0)
                    InsertFilterLevels(level.ChildLevels, level);

                // Conditions get an order value of (i + 1) * 10, so three conditions are stored as
                // 10, 20 and 30 in list order.
                for (int i = 0; i <= level.SelectConditions.Count - 1; i++) {
                    // The value is written as an en-US string, the same culture GetFilter uses to
                    // convert it back to the constraint's data type.
                    level.SelectConditions[i].ID = Convert.ToInt32(this.infrastructure.DbEngine.ExecuteScalar("DSG_Filters_InsertCondition",
                        level.ID, level.SelectConditions[i].Constraint.ID,
                        (int)level.SelectConditions[i].SearchOperator, Convert.ToInt32((i + 1) * 10),
                        Convert.ToString(level.SelectConditions[i].Value, CultureInfo.GetCultureInfo("en-US"))));
                }
            }
        }
        #endregion

    }
}
