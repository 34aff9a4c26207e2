/// <summary>
/// One goal of a mission: the counter named Name, on the counter that it watches, reaching Target.
/// Description is a text with {0} for the target. Completed stays set once reached.
/// </summary>
public class Objective
{
	private ICounter counter;

	public string Name { get; private set; }
	public int Target { get; private set; }
	public string Description { get; private set; }
	public int Value { get; set; }
	public bool Completed { get; set; }

	public Objective (ICounter counter, string name, int target, string description)
	{
		this.counter = counter;
		Name = name;
		Target = target;
		Description = description;
	}

	public void Attach ()
	{
		counter.AttachObjective(Name, this);
	}

	public void Detach ()
	{
		counter.DetachObjective(Name, this);
	}

	public void Check (int value)
	{
		Value = value;
		if(value >= Target)
			Completed = true;
	}
}
