internal partial class TokenTable
{
	public readonly BaseResource Token1 = new TextValue("[token Token1]");
	public readonly BaseResource Token2 = new TextValue("[token Token2]");
	public readonly BaseResource Token3 = new TextValue("[token Token3]");
	public readonly BaseResource Token4 = new TextValue("[token Token4]");
	public readonly BaseResource Token5 = new TextValue("[token Token5]");
	public readonly BaseResource Token6 = new TextValue("[token Token6]");
	public readonly BaseResource Token7 = new TextValue("[token Token7]");
	public readonly BaseResource Token8 = new TextValue("[token Token8]");
	public readonly BaseResource Token9 = new TextValue("[token Token9]");
	public readonly BaseResource Token10 = new TextValue("[token Token10]");
	public readonly BaseResource Token11 = new TextValue("[token Token11]");
	public readonly BaseResource Token12 = new TextValue("[token Token12]");
	public readonly BaseResource Token13 = new TextValue("[token Token13]");
	public readonly BaseResource Token14 = new TextValue("[token Token14]");
	public readonly BaseResource Token15 = new TextValue("[token Token15]");
	public readonly BaseResource Token16 = new TextValue("[token Token16]");
	public readonly BaseResource Token17 = new TextValue("[token Token17]");
	public readonly BaseResource Token18 = new TextValue("[token Token18]");
	public readonly BaseResource Token19 = new TextValue("[token Token19]");
	public readonly BaseResource Token20 = new TextValue("[token Token20]");
	public readonly BaseResource Token21 = new TextValue("[token Token21]");
	public readonly BaseResource Token22 = new TextValue("[token Token22]");
	public readonly BaseResource Token23 = new TextValue("[token Token23]");
	public readonly BaseResource Token24 = new TextValue("[token Token24]");
	public readonly BaseResource Token25 = new TextValue("[token Token25]");
	public readonly BaseResource Token26 = new TextValue("[token Token26]");
	public readonly BaseResource Token27 = new TextValue("[token Token27]");
	public readonly BaseResource Token28 = new TextValue("[token Token28]");
	public readonly BaseResource Token29 = new TextValue("[token Token29]");
	public readonly BaseResource Token30 = new TextValue("[token Token30]");
	public readonly BaseResource Token31 = new TextValue("[token Token31]");
	public readonly BaseResource Token32 = new TextValue("[token Token32]");
	public readonly BaseResource Token33 = new TextValue("[token Token33]");

	// ContentStateManager.ApplyLayer clips to this rectangle when a layer's path is empty: an empty area (nothing shows).
	public readonly Rectangle2 Scratch = new Rectangle2();
}
