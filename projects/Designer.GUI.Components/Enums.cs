/*
 * Enumerations shared by the designer's GUI components. LabelPosition decides where
 * AVLabeledDateTimePicker places its label, and the other types name header buttons, slide
 * effects, color slots, sort direction and tab placement.
 */
namespace Quaretix.ValleTra.Designer.GUI.Components {
	public enum AVDockPanelHeaderButtonType {
		CloseButton,
		PinButton
	}
	public enum AVDockPanelSliderEffect {
		Show,
		Hide,
		ShowNoWipe,
		HideNoWipe
	}
	public enum ColorElement {
		FormBackground,
		FormGradientBackground,
		GridOddLineBackground,
		GridEvenLineBackground,
		SlimGradientPanel,
		SlimGradientPanelUpperLine,
		SlimGradientPanelBottomLine,
		ThickGradientPanel,
		ThickGradientPanelFont,
		GradientPanelAroundLine,
		MenuGradient,
		DockPanelActiveHeader,
		DockPanelInactiveHeader,
		DockPanelActiveHeaderButton,
		DockPanelInActiveHeaderButton,
		DockPanelActiveHeaderFontColor,
		DockPanelInActiveHeaderFontColor,
		PanelOuterGrayLine,
		GradientPanel,
		OrderStateACCEPTED,
		OrderStateCANCELLED,
		OrderStateFINISHED,
		OrderStateISSUED,
		OrderStatePARTIALLY_EXECUTED,
		OrderStatePROCESSING,
		OrderStateSHIPPED,
		OrderStateUNEXECUTABLE,
		OrderStateREACTION,
		Grid,
		AlternativeGrid,
		GridRow,
		GridAlternatingRow,
		LightBG,
		MainBG,
		DataGridView_Row_Odd,
		DataGridView_Row_Even
	}
	public enum LabelPosition {
		Left,Above,Under,Right,
		/// <summary>
		/// Top and macLeft are aliases: Top has the same value as Above (1) and macLeft the same as
		/// Left (0), so a switch on this type handles them through those cases.
		/// </summary>
		Top = Above,
		macLeft = Left
	}
	public enum SortDirection {
		Ascending,
		Descending
	}
	public enum TabPosition {
		Top,
		Bottom,
		Left,
		Right
	}

}
