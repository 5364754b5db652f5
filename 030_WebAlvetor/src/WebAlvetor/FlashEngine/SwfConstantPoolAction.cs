/*
 * Holds the strings of a constant pool action. Execute does nothing and returns null. ToString
 * appends the number of constants, so Constants must be non-null whenever the action is printed.
 */
using WebAlvetor.FlashEngine.Execution;
namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfConstantPoolAction : SwfAction
	{
		public string[] Constants;
		public override string ToString()
		{
			return avt.ugq(1274242606) + this.Constants.Length.ToString();
		}
		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.ConstantPool;
			}
		}
		public override SwfData Execute(SwfContext context)
		{
			return null;
		}
	}
}
