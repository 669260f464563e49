/// <summary>
/// Holds one condition as a query, an operator string and an integer value. query and op start as
/// null and value starts as 0.
/// </summary>
public class ConditionItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ConditionItem()
        {
            query = null;
            op = null;
        }

        /// <summary>
        /// Query
        /// </summary>
        public string query { get; set; }

        /// <summary>
        /// Operator
        /// </summary>
        public string op { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        public int value { get; set; }
    }
