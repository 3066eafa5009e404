/*
 * Kinds of tutorial task, such as Consume, Craft or Build.
 */
namespace Tutorial
{
	public enum TutorType { Consume, Eqip, Gather, Wear, Sleep, Kill, Craft, Build }
}
