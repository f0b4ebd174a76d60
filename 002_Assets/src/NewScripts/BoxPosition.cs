// The chest slots as BoxInfo.Position and BoxOpenRequest.BoxPosition hold them: 1 free chest, 2 winner chest, 3-5 league chests.
public enum BoxPosition
{
	BOX_POS_STD_FREE = 1,
}
