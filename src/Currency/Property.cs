namespace Autodesk.DataManagement.Addin.Framework.Currency
{
	/// <summary>
	/// A custom property definition
	/// </summary>
	public class PropertyDefinition
	{
        /// <summary>
        /// property sys name
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// property display name
        /// </summary>
		public string DisplayName { get; private set; }

        /// <summary>
        /// property type
        /// </summary>

        public DataType Type { get; private set; }
	}

    /// <summary>
    /// A mapping between source and target property definitions
    /// </summary>
    public class PropertyMapping
    {
        /// <summary>
        /// source property
        /// </summary>

        public PropertyDefinition Source { get; private set; }

        /// <summary>
        /// target property
        /// </summary>
        public PropertyDefinition Target { get; private set; }
    }
}
