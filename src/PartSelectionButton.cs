using UnityEngine;

/*
	 * This object keeps track of the part's name
	 */
	public class PartSelectionButton : UIBehaviour 
	{
		// front end
		public 	string	partName								= string.Empty;
		public UILabel	levelLabel;
		
		private Transform _transform;
		// Use this for initialization
		void Start () 
		{
			_transform = transform;
			// The scale is forced to 1 because instantiated grid buttons can inherit a scale from
			// their parent.
			_transform.localScale = Vector3.one;
		}
		
		public void UpdateLevelLabel( int level )
		{
			if ( levelLabel )
			{
				levelLabel.text = level.ToString();
			}
		}
	}
