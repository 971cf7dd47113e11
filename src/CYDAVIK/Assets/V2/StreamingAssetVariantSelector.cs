/*
 * A lazily created singleton: the constructor is private, so the only instance is the one the
 * getter creates on first access.
 */
namespace CYDAVIK.Assets.V2 {
	public class StreamingAssetVariantSelector{
		
		private static StreamingAssetVariantSelector m_instance;
		private StreamingAssetVariantSelector(){}
		public static StreamingAssetVariantSelector instance{
			
			get{
				if(m_instance == null){
					m_instance = new StreamingAssetVariantSelector();
				}
				return m_instance;
			}
		}
	}
}
