using UnityEngine;




public class HUDNumber : HUDElement {
	public string element2D;
	public Texture2D fontSheet;
	public int beginNumber;
	public float spacingOffset = .2f;
	public int horCount = 4;
	public int verCount = 4;
	public bool hideAccces;
	public HUDIcon.Align align;
	
	public float depth = 1f;

	private HUDIcon[] icons;

	private int _number;
	public int number {
		get {
			return _number;
		}
		set {
			UpdateNumber(value);
		}
	}



	// Use this for initialization
	protected override void Start() {
		// One icon per column of the element; each column holds one digit.
		int numberElements = Master2D.GetColumnCount(element2D);
		
		icons = new HUDIcon[numberElements];
		
		// to create hud icon
		Master2D m2d = Hierarchy.GetComponentWithTag<Master2D>();
		// element2d component
		Element2D e2D = Master2D.GetElement2D(element2D);

		
		for(int i = 0; i<numberElements; i++) {
			// create 'n' element2D components with the same texture, different rects
			// increase position by i * spacing
			string newElemName = "DIGIT_" + element2D + "_" + i;
			// id of texture
			Element2D tempE2D = HUDUtils.CreateElement2D(m2d, e2D.gameObject, newElemName, newElemName, Master2D.Rectangle(element2D, i, 0));
			Rect tempRect = new Rect(tempE2D.rect);
			// Each digit is shifted by spacingOffset of its width per index; with 0.2 and width
			// 10, digit 2 moves left by 4.
			tempRect.x -= spacingOffset * tempRect.width * i; // because rotated by 90 degrees..
			tempE2D.rect = tempRect;

			var rectSettings = new HUDIcon.RectangleSettings();
			rectSettings.useElement2D = true;
			rectSettings.element2DName = newElemName;

			var digitIcon = HUDUtils.CreateHUDIcon(
				this.gameObject,
				newElemName,
				depth,
				new System.Action<HUDIcon>[] {	// Special function for using with this
					hudIcon => {hudIcon.texture = fontSheet;},
					hudIcon => {hudIcon.verticalCount = verCount;},
					hudIcon => {hudIcon.horizontalCount = horCount;},
					hudIcon => {hudIcon.rectangleSettings = rectSettings;}
				}
			);


			icons[i] = digitIcon;
		}
		// Digits are written before base.Start runs Initialize and applies alpha.
		UpdateNumber(beginNumber);
		base.Start();
	}

	protected override void UpdateAlpha(float alpha) {
		foreach(var icon in icons) {
			icon.alpha = alpha;
		}
	}

	/// <summary>
	/// Updates the score number.
	/// </summary>
	/// <param name="number">Number.</param>
	public void UpdateNumber(int number) {
		_number = number;
		// Writes into the fixed icons; digits beyond the icon count are left to WriteDigits.
		HUDIcon.WriteDigits(icons, number, hideAccces, align);
	}
}
