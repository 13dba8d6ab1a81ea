namespace Quaretix.ValleTra.BusinessLayer.BusinessConfig
{
	//zited analogia pre std object, customObject a neskor mozno aj framewrokObject
	public class ObjectBaseConfig
	{
		private string _ItemType = string.Empty;
		public string ItemType
		{
			get{ return _ItemType;}
			set{ _ItemType = value;}
		}

		private string _Assembly = string.Empty;
		public string Assembly
		{
			get{ return _Assembly;}
			set{ _Assembly = value;}
		}

		private string _Name = string.Empty;
		public string Name
		{
			get{ return _Name;}
			set{ _Name = value;}
		}

		protected BusinessLayerConfig _Config;
	}
}
