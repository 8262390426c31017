namespace ManagedReports.Elements
{
	public abstract partial class EMElement
	{
		/// <summary>
		/// Type d'élément tel qu'il est rangé dans mr_element.type_element (voir GetBaseType)
		/// </summary>
		public enum ElementType
		{
			SQLElement = 0
		}
	}
}
