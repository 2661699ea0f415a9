namespace TelreRo.Common.BLL
{
	/// <summary>An entry of a lookup list: the key it stores and the text it shows.</summary>
	public interface ILookUpField
	{
		int Value { get; }
	}

	public class LookUpField : ILookUpField
	{
		public LookUpField(int value, string description)
		{
			this.Value = value;
			this.Description = description;
		}

		public int Value { get; set; }
		public string Description { get; set; }

		public override string ToString()
		{
			return this.Description;
		}

		/// <summary>Two entries are the same when their keys are, whatever their texts.</summary>
		public override bool Equals(object obj)
		{
			ILookUpField other = obj as ILookUpField;
			return other != null && other.Value == this.Value;
		}

		public override int GetHashCode()
		{
			return this.Value;
		}
	}
}
