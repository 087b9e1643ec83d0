using Rewired;

namespace Rewired {
	/// <summary>
	/// Controller template interface for: 
	/// Windows XP Rudder Pedals (Windows XP Rudder Pedals / 111a-06b4) Joystick
	/// </summary>
	public interface IFlightPedalsTemplate : IControllerTemplate {
	
		/// <summary>
		/// Gets Left Pedal.
		/// Can be retrieved with:
		/// IControllerTemplateAxis element = template.leftPedal;
		/// 
		/// or
		/// 
		/// IControllerTemplateAxis element = template.GetElement(0);
		/// 
		/// or
		/// 
		/// Can also be retrieved by name using the elementIdentifierName string with these methods:
		/// IControllerTemplateAxis element = (IControllerTemplateAxis)template.GetElementByName(string elementIdentifierName);
		/// IControllerTemplateAxis element = (IControllerTemplateAxis)template.GetElementByName("Left Pedal");
		/// </summary>
		IControllerTemplateAxis leftPedal { get; }
 
		/// <summary>
		/// Gets Right Pedal.
		/// Can be retrieved with:
		/// IControllerTemplateAxis element = template.rightPedal;
		/// 
		/// or
		/// 
		/// IControllerTemplateAxis element = template.GetElement(1);
		/// 
		/// or
		/// 
		/// Can also be retrieved by name using the elementIdentifierName string with these methods:
		/// IControllerTemplateAxis element = (IControllerTemplateAxis)template.GetElementByName(string elementIdentifierName);
		/// IControllerTemplateAxis element = (IControllerTemplateAxis)template.GetElementByName("Right Pedal");
		/// </summary>
		IControllerTemplateAxis rightPedal { get; }
 
		/// <summary>
		/// Gets Slide.
		/// Can be retrieved with:
		/// IControllerTemplateAxis element = template.slide;
		/// 
		/// or
		/// 
		/// IControllerTemplateAxis element = template.GetElement(2);
		/// 
		/// or
		/// 
		/// Can also be retrieved by name using the elementIdentifierName string with these methods:
		/// IControllerTemplateAxis element = (IControllerTemplateAxis)template.GetElementByName(string elementIdentifierName);
		/// IControllerTemplateAxis element = (IControllerTemplateAxis)template.GetElementByName("Slide");
		/// </summary>
		IControllerTemplateAxis slide { get; }
	
	}
}
